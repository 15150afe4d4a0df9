/*
 * Serializable pet-war match entry: user id, rank, score, time, and the decoded user data.
 */
using System;

namespace DSClientData
{
    [Serializable]
    public class UserPetWarMatchData
    {
        public string userId;
        public long rank;
        public double score;
        public DateTime time;
        public PetWarUserData decodedData;
    }
}
