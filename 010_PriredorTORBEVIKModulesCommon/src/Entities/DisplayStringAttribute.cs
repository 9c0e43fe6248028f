/*
 * Marks an enum field with a display string and an optional resource key, for code that reads
 * these through reflection. The attribute can only be placed on fields, and enum members are
 * fields.
 */
using System;

namespace Priredor.TORBEVIK.Modules.Common.Entities
{
    /// <summary>
    /// Used to add one extra parameter to enums
    /// Example:
    /// public enum SomeEnum
    /// {
    ///   [DisplayString("Value1", ResourceKey = "Key1")]
    ///   Value1 = 1,
    ///   [DisplayString("Value2", ResourceKey = "Key2")]
    ///   Value2 = 2,
    ///   Value3 = 3
    /// }
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class DisplayStringAttribute : Attribute
    {
        /// <summary>
        /// This stays null when the parameterless constructor is used, so Value can be null.
        /// </summary>
        private readonly string value;

        public DisplayStringAttribute(string value)
        {
            this.value = value;
        }

        public DisplayStringAttribute()
        {
        }

        public string Value
        {
            get { return value; }
        }

       /// <summary>
       /// An optional named argument that stays null unless set, as in ResourceKey = "Key1".
       /// </summary>
       public string ResourceKey { get; set; }
    }
}
