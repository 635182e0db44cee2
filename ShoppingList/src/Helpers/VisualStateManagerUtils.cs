/*
 * Extension method that finds the storyboard for a named state inside a named visual state group
 * of an element, so code can start or inspect that state's animation directly.
 */
using System.Windows;
using System.Windows.Media.Animation;

namespace ShoppingList.Helpers
{
    public static class VisualStateManagerUtils
    {
        public static Storyboard FindStoryboard(this FrameworkElement parent, string groupName, string stateName)
        {
            var groups = VisualStateManager.GetVisualStateGroups(parent);

            foreach (var rawGroup in groups)
            {
                var group = (VisualStateGroup) rawGroup;
                if (group.Name != groupName) continue;

                foreach (var rawState in group.States)
                {
                    var state = (VisualState) rawState;
                    if (state.Name != stateName) continue;

                    return state.Storyboard;
                }
            }

            // Reached when no group with the given name holds a state with the given name, so
            // callers must handle null.
            return null;
        }
    }
}
