/*
 * Serializable wrapper keeping mail records in one list, empty by default.
 */
using System;
using System.Collections.Generic;

namespace DSClientData
{
    [Serializable]
    public class PostInfoList
    {
        public List<PostInfo> postInfoList = new List<PostInfo>();
    }
}
