/*
 * Carries a list of emotion entries for the dealer; GetEmoutionId reports the enum value of the
 * first entry, or -1 when the list is empty.
 */
using System.Collections.Generic;

namespace Dealer_Api_alvitra.Data
{
    public class DealerOutData 
    {
        public List<EmoutionData> EmoutionsData;

        public DealerOutData()
        {
            EmoutionsData = new List<EmoutionData>();
        }
        /// <summary>
        /// Keeps the given list itself, so a null argument leaves EmoutionsData null and later
        /// calls throw.
        /// </summary>
        public DealerOutData(List<EmoutionData> emoutionData)
        {
            EmoutionsData = emoutionData;
        }

        public int GetEmoutionId()
        {
            if (EmoutionsData.Count > 0)
            {
                return (int)EmoutionsData[0].EmoutionType;
            }

            return -1;
        }

        public void AddEmoution(EmoutionData emoutionData)
        {
            EmoutionsData.Add(emoutionData);
        }

        public struct EmoutionData
        {
            /// <summary>
            /// Id and weight start at zero; only the type comes from the argument.
            /// </summary>
            public EmoutionData(EmoutionEnum emoution)
            {
                EmoutionType = emoution;
                EmoutionId = 0;
                Weight = 0;
            }
            public int EmoutionId { get; set; }
            public float Weight { get; set; }
            public EmoutionEnum EmoutionType { get; set; }
        }
    }
}
