/*
 * A StackPanel that adds an IsSelected dependency property, so styles, triggers or bindings can
 * mark a panel as selected. The panel itself never reads the value.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Priredor.TORBEVIK.Modules.Common.Presentation.Views.ModuleSelectorView
{
    public class MyStackPanel : StackPanel    
    {
        public bool IsSelected
        {
            get
            {
                return (bool)this.GetValue(IsSelectedProperty);
            }
            set
            {
                this.SetValue(IsSelectedProperty, value);
            }
        }

        /// <summary>
        /// Registered without metadata, so the default is false and the getter's cast to bool
        /// always succeeds.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
        DependencyProperty.Register("IsSelected", typeof(Boolean), typeof(MyStackPanel));

    }
}
