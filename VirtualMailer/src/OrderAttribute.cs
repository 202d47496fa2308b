using System;

namespace VirtualMailer
{
    /// <summary>
    /// The position of a field in the list of fields offered for CSV column mapping
    /// (MailingListAddressMappingFields); lower values come first.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class OrderAttribute : Attribute
    {
        public OrderAttribute(int order)
        {
            Order = order;
        }

        public int Order { get; }
    }
}
