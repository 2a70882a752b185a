/*
 * Holds a minimal goods link record of ID, NRTOW, IDCTOWR and BLOZ07; IDCTOWR is non-nullable, so
 * it reads 0 when unset.
 */
namespace Wspolny.DAL.Entities
{
    public class ETowarLokalny
    {
        public virtual int ID
        {
            get;
            set;
        }
        public virtual int NRTOW
        {
            get;
            set;
        }
        public virtual int IDCTOWR
        {
            get;
            set;
        }
        public virtual string BLOZ07
        {
            get;
            set;
        }
        public ETowarLokalny()
        {
        }
    }
}
