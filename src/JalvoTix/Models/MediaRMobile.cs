/*
 * Pairs a media entry with an info object; the constructor creates both, apart from the info
 * nested inside the media.
 */
using System.Runtime.Serialization;




namespace JalvoTix.Models {
    public class MediaRMobile {
        [DataMember]
        public Media media { get; set; }

        [DataMember]
        public MediaInfo mediaInfo { get; set; }


        public MediaRMobile() {
            media = new Media();
            mediaInfo = new MediaInfo();
        }
    }
}
