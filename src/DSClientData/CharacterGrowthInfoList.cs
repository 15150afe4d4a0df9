using System;

namespace DSClientData
{
    [Serializable]
    public class CharacterGrowthInfoList
    {
    }
}
