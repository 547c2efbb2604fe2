/*
 * Pairs a univers with a UniversCydeLiaInfo; the constructor creates both, so neither is null on a
 * new instance.
 */
using System.Runtime.Serialization;


namespace JalvoTix.Models {
    public class UniversCydeLiaRMobile {
        [DataMember]
        public UniversCydeLia universCydeLia { get; set; }

        [DataMember]
        public UniversCydeLiaInfo universCydeLiaInfo { get; set; }


        public UniversCydeLiaRMobile() {
            universCydeLia = new UniversCydeLia();
            universCydeLiaInfo = new UniversCydeLiaInfo();
        }
    }
}
