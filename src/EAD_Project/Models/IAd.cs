/*
 * Contract for ad storage: posting, editing by id, switching an ad active or inactive, deleting,
 * and searching.
 */
using System.Collections.Generic;
using System.Web;
using System.ComponentModel.DataAnnotations;



namespace EAD_Project.Models
{
    public interface IAd
    {
        void postAd(Ad a);
        void updateCommit(Ad a, int id);
        void deactivateAd(int id);
        void deleteAd(int id);
        void activateAd(int id);
        List<Ad> search(string loc, string text,int id=0);
        
    }
}
