/*
 * Holds a number split into country, area, local and extension parts, with an Id for storage.
 * PhoneNumberService filters stored numbers on LocalNumber in the query, then compares the other
 * three parts in memory, where two null parts count as equal.
 */
using System;

namespace PELDEBEX.ServerCluster.Property
{
    /// <summary>
    /// A phone number in its parts.
    /// </summary>
    public class PhoneNumber
    {
        public PhoneNumber()
        {
        }

        public PhoneNumber(string countryCode, string areaCode, string localNumber, string extension)
        {
            CountryCode = countryCode;
            AreaCode = areaCode;
            LocalNumber = localNumber;
            Extension = extension;
        }

        public Guid Id { get; set; }

        public string CountryCode { get; set; }

        public string AreaCode { get; set; }

        public string LocalNumber { get; set; }

        public string Extension { get; set; }
    }
}
