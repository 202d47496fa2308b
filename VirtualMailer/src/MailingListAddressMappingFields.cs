/*
 * Declares the contact fields a CSV column can be mapped onto and returns their names in a fixed
 * order. Each property name matches a MailingListAddress property, and both methods read
 * OrderAttribute and RequiredAttribute by reflection and sort by the Order value, so the declared
 * Order numbers, not source position, set the sequence.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Reflection;

namespace VirtualMailer
{
    public class MailingListAddressMappingFields
    {
        /// <summary>
        /// Only EmailAddress carries Required, so GetRequiredMapablePropertiesByOrder returns just
        /// this name.
        /// </summary>
        [Order(424)]
        [Required]
        public string EmailAddress { get; set; }

        [Order(427)]
        public string EmailDisplayName { get; set; }

        [Order(429)]
        public string First { get; set; }

        [Order(431)]
        public string Last { get; set; }

        [Order(433)]
        public string FullName { get; set; }

        [Order(435)]
        public byte? Gender { get; set; }

        [Order(437)]
        public DateTime BirthDate { get; set; }

        [Order(439)]
        public byte MaritalStatus { get; set; }

        [Order(441)]
        public string Title { get; set; }

        [Order(443)]
        public string Company { get; set; }

        [Order(445)]
        public string Phone { get; set; }

        [Order(447)]
        public string Fax { get; set; }

        [Order(449)]
        public string Mobile { get; set; }

        [Order(451)]
        public string Address { get; set; }

        [Order(453)]
        public string Address2 { get; set; }

        [Order(455)]
        public string City { get; set; }

        [Order(457)]
        public string State { get; set; }

        [Order(459)]
        public string Postal { get; set; }

        [Order(461)]
        public string Country { get; set; }

        [Order(463)]
        public string Comments { get; set; }

        /// <summary>
        /// Every public property must carry exactly one OrderAttribute. A missing one makes the
        /// sort throw on null, and two make SingleOrDefault throw.
        /// </summary>
        internal static List<string> GetMapablePropertiesByOrder()
        {
            return typeof(MailingListAddressMappingFields)
                .GetProperties()
                .Select(property => new { property, orderAttribute = property.GetCustomAttributes(typeof(OrderAttribute), false).SingleOrDefault() as OrderAttribute })
                .OrderBy(a => a.orderAttribute.Order)
                .Select(a => a.property.Name)
                .ToList();
        }

        /// <summary>
        /// Filters to properties marked Required before sorting, so only those need an Order value.
        /// With the current fields the result is just EmailAddress.
        /// </summary>
        internal static List<string> GetRequiredMapablePropertiesByOrder()
        {
            return typeof(MailingListAddressMappingFields)
                .GetProperties()
                .Select(property => new
                {
                    property,
                    orderAttribute = property.GetCustomAttributes(typeof(OrderAttribute), false).SingleOrDefault() as OrderAttribute
                })
                .Select(a => new
                {
                    a.property,
                    a.orderAttribute,
                    requiredAttribute = a.property.GetCustomAttributes(typeof(RequiredAttribute), false).SingleOrDefault() as RequiredAttribute
                })
                .Where(a => a.requiredAttribute != null)
                .OrderBy(a => a.orderAttribute.Order)
                .Select(a => a.property.Name)
                .ToList();
        }
    }
}
