/*
 * Serializable treasure record: its data id and its passive level.
 */
using System;

namespace DSClientData
{
    [Serializable]
    public class TreasureInfo
    {
        public int dataId;
        public int passiveLevel;
    }
}
