/*
 * Declares one lookup that returns a list of Referrer records for a domain name.
 */
using System.Collections.Generic;

namespace PELVELIN.BLL.Referrer
{
    public interface IReferrerDal
    {
        List<Referrer> RetrieveByDomain(string domainName);
    }
  
}
