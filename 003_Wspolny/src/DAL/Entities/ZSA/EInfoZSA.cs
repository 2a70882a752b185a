/*
 * Holds one descriptive record made of two names, a Centrala value and a database version string.
 */
using System;

namespace Wspolny.DAL.Entities.ZSA
{
    public class EInfoZSA
    {
        public virtual int ID { get; set; }
        public virtual String Nazwa1 { get; set; }
        public virtual String Nazwa2 { get; set; }
        public virtual String Centrala { get; set; }
        public virtual String WersjaBazy { get; set; }

        public EInfoZSA() { }
    }
}
