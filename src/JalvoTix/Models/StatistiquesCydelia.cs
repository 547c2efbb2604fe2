/*
 * Keeps the reading statistics shared by the article and company stats classes: read counters,
 * to-read and favourite flags, a transmit flag and uint times in Unix seconds. PrepareCreation or
 * PrepareUpdate flags an item as to read and stamps a time. IncNbLecture records a read and flags
 * it for transmission. The Set methods turn a DateTime, or the current time when none is given,
 * into seconds through DateTools.
 */
using System;
using System.Runtime.Serialization;
using JalvoTix.Tools;
using SQLite;

namespace JalvoTix.Models {
    [DataContract]
    public class StatistiquesCydelia {

        public const string DATE_MASK = "yyyy-MM-dd HH:mm:ss";

        [DataMember]
        public int nbLectures { get; set; }

        [DataMember]
        public int nbLecturesTotal { get; set; }

        [DataMember]
        [IgnoreDataMember]
        public bool bALire { get; set; }

        [DataMember]
        public bool bFavori { get; set; }

        [DataMember]
        public uint dateCreation { get; set; }

        [DataMember]
        public uint dateDerniereMaj { get; set; }

        [DataMember]
        public uint datePremiereLecture { get; set; }

        [DataMember]
        public uint dateDerniereLecture { get; set; }

        [IgnoreDataMember]
        public bool bATransmettre { get; set; }

        [IgnoreDataMember]
        public uint dateTransmission { get; set; }


        public StatistiquesCydelia() {
            nbLectures = 0;
            nbLecturesTotal = 0;
            bALire = false;
            bFavori = false;
            dateCreation = 0;
            dateDerniereMaj = 0;
            datePremiereLecture = 0;
            dateDerniereLecture = 0;
            bATransmettre = false;
            dateTransmission = 0;
        }

        /// <summary>
        /// A null argument means now. The time is converted to UTC before seconds are counted from
        /// the Unix epoch, so 100 seconds past the epoch in UTC gives 100, and a failed conversion
        /// gives 0.
        /// </summary>
        public void SetDateCreation(DateTime ? dateTime = null) {
            if ( !dateTime.HasValue) {
                dateTime = DateTime.Now;
            }
            dateCreation = DateTools.DateTimeToUnixTimestamp( dateTime.Value);
        }

        public void SetDateDerniereMaj(DateTime ? dateTime = null) {
            if ( !dateTime.HasValue) {
                dateTime = DateTime.Now;
            }
            dateDerniereMaj = DateTools.DateTimeToUnixTimestamp( dateTime.Value);
        }

        public void SetDatePremiereLecture(DateTime ? dateTime = null) {
            if ( !dateTime.HasValue) {
                dateTime = DateTime.Now;
            }
            datePremiereLecture = DateTools.DateTimeToUnixTimestamp( dateTime.Value);
        }

        public void SetDateDerniereLecture(DateTime ? dateTime = null) {
            if ( !dateTime.HasValue) {
                dateTime = DateTime.Now;
            }
            dateDerniereLecture = DateTools.DateTimeToUnixTimestamp( dateTime.Value);
        }

        public void SetDateTransmission(DateTime ? dateTime = null) {
            if ( !dateTime.HasValue) {
                dateTime = DateTime.Now;
            }
            dateTransmission = DateTools.DateTimeToUnixTimestamp( dateTime.Value);
        }



        /// <summary>
        /// Resets the counters and the favourite flag, flags the item as to read, stamps creation
        /// with now and clears the transmit flag; read dates and dateDerniereMaj stay as they were.
        /// </summary>
        public void PrepareCreation() {
            nbLectures = 0;
            nbLecturesTotal = 0;
            bALire = true;
            bFavori = false;
            this.SetDateCreation();
            bATransmettre = false;
        }

        /// <summary>
        /// Keeps the counters, flags the item as to read again and stamps dateDerniereMaj with now.
        /// </summary>
        public void PrepareUpdate() {
            bALire = true;
            this.SetDateDerniereMaj();
        }

        /// <summary>
        /// A datePremiereLecture of 0 or 1 counts as not yet set, so the first-read time is stamped
        /// only then; the last-read time is stamped on every call. Returns the new nbLectures: on a
        /// fresh object the first call returns 1 and leaves nbLecturesTotal at 1, bATransmettre
        /// true and bALire false.
        /// </summary>
        public int IncNbLecture() {
            if (datePremiereLecture == 0 || datePremiereLecture == 1) {
                SetDatePremiereLecture();
            }
            SetDateDerniereLecture();
            bATransmettre = true;
            bALire = false;
            ++nbLecturesTotal;
            return ++nbLectures;
        }

    }
}
