using System.Runtime.Serialization;

namespace JalvoTix.ModelsWebservices
{
   /// <summary>
   /// Classe de référence pour les informations de l'application mobile embarquant JalvoTix.
   /// Cette classe est sérialisée et envoyée dans tous les appels JSON par WSQuery.
   /// Les valeurs ne devraient pas être manipulées directement, mais via des méthodes prévues à cet effet,
   /// voire le travail, spécifiquement pour les propriétés os et uid, sera fait dans JalvoTix de manière transparente
   /// sans devoir modifier les applis embarquantes.
   /// </summary>
   [DataContract]
   public class AppInfos
   {
      [DataMember]
      public string os { get; set; }                // os-type (android, ios, windowsphone, etc.)
      //
      [DataMember]
      public string osVersion { get; set; }         // os version number
      //
      [DataMember]
      public string appli { get; set; }             // identifiant de l'application embarquante
      //
      [DataMember]
      public string appliVersion { get; set; }      // ex. '1.0'
      //
      [DataMember]
      public string appliBuild { get; set; }        // Identifie une compil particulière.
      //
      [DataMember]
      public string misc { get; set; }              // chaine alpha-numérique (max=50car), pour stockage informations liées à l'appli embarquante.
      //
      [DataMember]
      public string language { get; set; }          // l'appli embarquante peut forcer un code langue avec cette propriété (format ISO2 idéalement)
      //
      [DataMember]
      public string uid { get; set; }               // uid, un id unique généré par JalvoTix au premier lancement de l'appli embarquante

      //---------------------------------------------------
      // Constructors + Copy constructor
      //---------------------------------------------------

      //
      /// <summary>
      /// Empty constructor
      /// </summary>
      public AppInfos() { }

      //
      /// <summary>
      /// "Copy" constructor
      /// </summary>
      /// <param name="appInfos"></param>
      public AppInfos(AppInfos appInfos)
      {
         // A null argument throws NullReferenceException. Every field is copied, uid included.
         os = appInfos.os;
         osVersion = appInfos.osVersion;
         appli = appInfos.appli;
         appliVersion = appInfos.appliVersion;
         appliBuild = appInfos.appliBuild;
         misc = appInfos.misc;
         language = appInfos.language;
         uid = appInfos.uid;
      }

      //---------------------------------------------------
      // IsNotValid()
      //---------------------------------------------------
      //
      /// <summary>
      /// Checks if this AppInfos instance is invalid (all fields except misc must be non null)
      /// </summary>
      /// <param name="bWithUid">If true, test also uid part of instance</param>
      /// <returns></returns>
      public bool IsNotValid(bool bWithUid = true)
      {
            // misc is never checked, so a valid instance may have it null. Pass bWithUid false to
            // accept an instance whose uid is still null.
            if (os == null || osVersion == null || appli == null ||
                appliVersion == null || appliBuild == null || language == null || (bWithUid && uid == null))
                return true;

            return false;
      }

      //
      /// <summary>
      /// Checks if an AppInfos instance is null or invalid (all fields except misc must be non null)
      /// </summary>
      /// <param name="bWithUid">If true, test also uid part of instance</param>
      /// <returns></returns>
      public static bool IsNullOrNotValid(AppInfos appInfos, bool bWithUid = true)
      {
            // Same rules as IsNotValid, except that a null appInfos also counts as invalid, so
            // callers need no separate null check.
            if (appInfos == null || appInfos.os == null || appInfos.osVersion == null ||
                appInfos.appli == null || appInfos.appliVersion == null || appInfos.appliBuild == null ||
                appInfos.language == null || (bWithUid && appInfos.uid == null))
                return true;

            return false;
        }

    // Singleton
    [IgnoreDataMember]
      private static volatile object instance;
        /// <summary>
        /// Only CreateInstance writes instance, and it always stores an AppInfos, so the casts on
        /// reading cannot fail.
        /// </summary>
        [IgnoreDataMember]
        private static object instLocker = new object();

        /// <summary>
        /// Crée l'instance unique
        /// </summary>
        /// <param name="force">Force à remplacer l'instance éventuellement existante</param>
        /// <returns>obj l'instance unique (créée ou pré-existante)</returns>
        public static AppInfos CreateInstance(AppInfos appInfos, bool force = false)
      {
         // Double-checked lock: the outer test skips locking once the instance is set, and the
         // inner test stops two threads that both saw null from each creating one. With force,
         // every call replaces the instance.
         if (instance == null || force)
         {
            lock (instLocker)
            {
               if (instance == null || force)
               {
                  // Stores a copy, so later changes to the caller's appInfos do not reach the
                  // singleton, while changes to the returned instance do, since all callers share
                  // it. A null appInfos throws.
                  instance = new AppInfos(appInfos);
               }
            }
         }

         // This read is outside the lock, so when forced calls race, the instance returned may be
         // the one another thread has just stored.
         return (AppInfos)instance;
      }

      /// <summary>
      /// Renvoie l'instance unique
      /// </summary>
      /// <returns></returns>
      public static AppInfos GetInstance()
      {
         // Returns null until CreateInstance has run once.
         AppInfos inst;

         lock (instLocker)
         {
            inst = (AppInfos)instance;
         }

         return inst;
      }
   }
}
