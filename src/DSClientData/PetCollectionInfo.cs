/*
 * Serializable collection entry naming a single pet by its data id.
 */
using System;

namespace DSClientData
{
    [Serializable]
    public class PetCollectionInfo
    {
        public int dataId;
    }
}
