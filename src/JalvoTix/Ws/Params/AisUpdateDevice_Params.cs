/*
 * Request payload carrying an AppInfos, an auth string, a nullable flags value, nullable
 * connexionCle and domaineCle, current and previous notification tokens, and four macAdresse
 * strings.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using JalvoTix.ModelsWebservices;

namespace JalvoTix.Ws.Params
{
	[DataContract]
	public class AisUpdateDevice_Params
	{
		[DataMember]
		public AppInfos appInfos { get; set; }

		[DataMember]
		public string auth { get; set; }

		/// <summary>
		/// Neither constructor sets this, so it stays null unless assigned through the property.
		/// </summary>
		[DataMember]
		public int? flags { get; set; }

		[DataMember]
		public int? connexionCle { get; set; }

		[DataMember]
		public int? domaineCle {get;set;}

		[DataMember]
		public string notificationsToken {get;set;}

		[DataMember]
		public string notificationsOldToken {get;set;}

		[DataMember]
		public string macAdresse1 {get;set;}

		[DataMember]
		public string macAdresse2 {get;set;}

		[DataMember]
		public string macAdresse3 {get;set;}

		[DataMember]
		public string macAdresse4 {get;set;}

		public AisUpdateDevice_Params ()
		{
		}

		/// <summary>
		/// Parameter names differ from the properties they fill: connexion_cle goes to
		/// connexionCle, domaine_cle to domaineCle, notificationToken to notificationsToken, and
		/// notificationOldToken to notificationsOldToken.
		/// </summary>
		public AisUpdateDevice_Params (AppInfos appInfos, string auth, int? connexion_cle, int? domaine_cle, string notificationToken, string notificationOldToken, string macAdresse1, string macAdresse2, string macAdresse3, string macAdresse4)
		{
			this.appInfos = appInfos;
			this.auth = auth;
			this.connexionCle = connexion_cle;
			this.domaineCle = domaine_cle;
			this.notificationsToken = notificationToken;
			this.notificationsOldToken = notificationOldToken;
			this.macAdresse1 = macAdresse1;
			this.macAdresse2 = macAdresse2;
			this.macAdresse3 = macAdresse3;
			this.macAdresse4 = macAdresse4;
		}
	}
}
