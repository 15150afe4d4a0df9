/*
 * Serializable pet-war player: a nickname and the list of its pets.
 */
using System;
using System.Collections.Generic;

namespace DSClientData
{
    [Serializable]
    public class PetWarUserData
    {
        public string nickname;
        public List<PetWarPetInfo> petInfos = new List<PetWarPetInfo>();
    }
}
