/*
 * Serializable pet-war pet: data id, grade, level, and passive ids and levels in two lists that
 * start null.
 */
using System;
using System.Collections.Generic;

namespace DSClientData
{
    [Serializable]
    public class PetWarPetInfo
    {
        public int dataId;
        public int grade;
        public int level;
        public List<int> passiveIds;
        public List<int> passiveLevels;
    }
}
