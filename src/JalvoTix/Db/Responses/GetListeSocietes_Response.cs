/*
 * Wraps a list of SocieteCydeliaRMobileV1 so a query can return it as one result, empty by
 * default.
 */
using JalvoTix.Models;
using System.Collections.Generic;

namespace JalvoTix.Db.Responses
{
    /// <summary>
    /// Classe utilisée pour renvoyer une liste de sociétés AisRM
    /// </summary>
    public class GetListeSocietes_Response
    {
        public List<SocieteCydeliaRMobileV1> lstSocietesAisRM { get; set; }

        //---------------------------------------------------
        // Constructors
        //---------------------------------------------------
        public GetListeSocietes_Response()
        {
            lstSocietesAisRM = new List<SocieteCydeliaRMobileV1>();
        }

        public GetListeSocietes_Response(int nbElems)
        {
            lstSocietesAisRM = new List<SocieteCydeliaRMobileV1>(nbElems);
        }

        public GetListeSocietes_Response(List<SocieteCydeliaRMobileV1> lstSocietesAisRM)
        {
            // Stores the caller's list itself, so both sides share it; passing null leaves the
            // property null.
            this.lstSocietesAisRM = lstSocietesAisRM;
        }
    }
}
