/*
 * Extension methods that walk up the visual tree from an element. GetVisualAncestors yields each
 * parent lazily, nearest first, and stops at the root or at the first parent that is not a
 * FrameworkElement, because GetVisualParent returns null for that parent.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace PhotoSlideshow.Behaviors
{
    static class TreeHelpers
    {
        public static IEnumerable<FrameworkElement> GetVisualAncestors(this FrameworkElement node)
        {
            FrameworkElement parent = node.GetVisualParent();
            while (parent != null)
            {
                yield return parent;
                parent = parent.GetVisualParent();
            }
        }

        public static FrameworkElement GetVisualParent(this FrameworkElement node)
        {
            return VisualTreeHelper.GetParent(node) as FrameworkElement;
        }
    }
}
