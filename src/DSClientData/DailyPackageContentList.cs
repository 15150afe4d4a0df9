/*
 * Serializable wrapper whose dailyPacakgeContentList field holds the daily package records in
 * order.
 */
using System;
using System.Collections.Generic;

namespace DSClientData
{
    [Serializable]
    public class DailyPackageContentList
    {
        public List<DailyPackageContent> dailyPacakgeContentList = new List<DailyPackageContent>();
    }
}
