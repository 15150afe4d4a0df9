/*
 * Serializable reference to a passive by id and level, listed per pet.
 */
using System;

namespace DSClientData
{
    [Serializable]
    public class PassiveSkillInfo
    {
        public int id;
        public int level;
    }
}
