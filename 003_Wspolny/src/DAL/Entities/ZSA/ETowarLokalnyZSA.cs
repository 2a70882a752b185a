/*
 * Holds a minimal goods link record like ETowarLokalny, with an added IDFIRM. IDCTOWR is nullable
 * here, so a missing value reads null rather than 0.
 */
namespace Wspolny.DAL.Entities.ZSA
{
    public class ETowarLokalnyZSA
    {
        public virtual int ID
        {
            get;
            set;
        }
        public virtual int IDFIRM
        {
            get;
            set;
        }
        public virtual int NRTOW
        {
            get;
            set;
        }
        public virtual int? IDCTOWR
        {
            get;
            set;
        }
        public virtual string BLOZ07
        {
            get;
            set;
        }
        public ETowarLokalnyZSA()
        {
        }
    }
}
