/*
 * Identifies a group of list items: either a named category or the single one-off group. Groups
 * sort with the one-off group first, then named groups in natural, case-insensitive order.
 * Equality is defined as CompareTo returning zero, and hashing matches this.
 */
using ShoppingList.Utils;

namespace ShoppingList.Presentation.Pages
{
    public struct ListGrouping : System.IEquatable<ListGrouping>, System.IComparable<ListGrouping>
    {
        public string Name { get; }
        public bool IsOneOff { get; }

        public ListGrouping(string name, bool isOneOff)
        {
            // The name is dropped for one-off groups, so any two one-off groups compare equal
            // whatever name was passed in.
            Name = isOneOff ? null : name;
            IsOneOff = isOneOff;
        }

        public bool Equals(ListGrouping other)
        {
            return CompareTo(other) == 0;
        }

        public override bool Equals(object obj)
        {
            return obj is ListGrouping grouping && Equals(grouping);
        }

        public static bool operator ==(ListGrouping left, ListGrouping right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(ListGrouping left, ListGrouping right)
        {
            return !left.Equals(right);
        }

        public override int GetHashCode()
        {
            // Hashing ignores case, as equality does, so names that differ only in case group
            // together.
            return IsOneOff ? IsOneOff.GetHashCode() : (Name == null ? 0 : System.StringComparer.CurrentCultureIgnoreCase.GetHashCode(Name));
        }

        public int CompareTo(ListGrouping other)
        {
            // The one-off group sorts before every named group.
            if (IsOneOff != other.IsOneOff)
                return IsOneOff ? -1 : 1;
            return NaturalSortComparer.CurrentCultureIgnoreCase.Compare(Name, other.Name);
        }
    }
}
