using System;

namespace JallaVio.NQ.Core
{
    /// <summary>
    /// Attribute klasa koju mogu da nasleđuju klase koje su zamene za neki drugi podrazumevani servis koji se dobija kada se zatraži neki servis sa GetService metodom
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class NQServiceSubstituteAttribute : Attribute
    {
        /// <summary>
        /// With no arguments the params array is empty, not null; an explicit null argument stores
        /// null in ServiceList.
        /// </summary>
        public NQServiceSubstituteAttribute(params Type[] serviceList)
        {
            ServiceList = serviceList;
        }

        /// <summary>
        /// The array is exposed as is, so callers can change its elements despite the private
        /// setter.
        /// </summary>
        public Type[] ServiceList { get; private set; }
    }
}
