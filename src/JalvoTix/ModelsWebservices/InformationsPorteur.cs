/*
 * Serializable record of fifteen string fields describing a holder, with a copy constructor that
 * the request payloads use so each one owns its own instance instead of sharing the caller's.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace JalvoTix.ModelsWebservices
{
	[DataContract]
	public class InformationsPorteur
	{
		[DataMember]
		public string genre { get; set; }

		[DataMember]
		public string dateNaissance { get; set; }

		[DataMember]
		public string nom { get; set; }

		[DataMember]
		public string prenom { get; set; }

		[DataMember]
		public string adresse1 { get; set; }

		[DataMember]
		public string adresse2 { get; set; }

		[DataMember]
		public string adresse3 { get; set; }

		[DataMember]
		public string codePostal { get; set; }

		[DataMember]
		public string ville { get; set; }

		[DataMember]
		public string email { get; set; }

		[DataMember]
		public string mobile { get; set; }

		[DataMember]
		public string tel { get; set; }

		[DataMember]
		public string codePays { get; set; }

		[DataMember]
		public string numeroEmploye { get; set; }

		[DataMember]
		public string passw { get; set; }

		public InformationsPorteur()
		{
		}

		/// <summary>
		/// Copies every field one by one. All fields are immutable strings, so the copy shares no
		/// mutable state with the source, and later edits to either object don't affect the other.
		/// A null argument throws NullReferenceException on the first read. Any field added to the
		/// class must also be added here, or copies will silently leave it null.
		/// </summary>
		public InformationsPorteur(InformationsPorteur informationsPorteur)
		{
			genre = informationsPorteur.genre;
			dateNaissance = informationsPorteur.dateNaissance;
			nom = informationsPorteur.nom;
			prenom = informationsPorteur.prenom;
			adresse1 = informationsPorteur.adresse1;
			adresse2 = informationsPorteur.adresse2;
			adresse3 = informationsPorteur.adresse3;
			codePostal = informationsPorteur.codePostal;
			ville = informationsPorteur.ville;
			email = informationsPorteur.email;
			mobile = informationsPorteur.mobile;
			tel = informationsPorteur.tel;
			codePays = informationsPorteur.codePays;
			numeroEmploye = informationsPorteur.numeroEmploye;
			passw = informationsPorteur.passw;
		}
	}
}
