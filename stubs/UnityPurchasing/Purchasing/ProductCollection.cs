// Stand-in for Unity IAP's product collection: the configured products by store id.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductCollection
    {
        private readonly Dictionary<string, Product> m_products = new Dictionary<string, Product>();

        internal ProductCollection(IEnumerable<ProductDefinition> definitions)
        {
            foreach (var definition in definitions)
            {
                m_products[definition.id] = new Product(definition);
            }
        }

        public Product WithID(string id)
        {
            Product product;
            m_products.TryGetValue(id, out product);
            return product;
        }
    }
}
