/*
 * A mutable description of a graph axis: id, field name, title, unit, visibility flag and a WPF
 * Color.
 */
using System;
using System.Windows.Media;


namespace Priredor.TORBEVIK.Modules.Common.Interfaces
{
    public interface IGraphAxis
    {
        int Id { get; set; }
        string FieldName { get; set; }
        String Title { get; set; }
        bool Show { get; set; }
        Color Color { get; set; }
        String Unit { get; set; }
    }
}
