/*
 * Base for INotifyPropertyChanged objects. SetAndNotify writes a backing field and raises
 * PropertyChanged only when the new value differs under the default equality comparer for its
 * type.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

namespace ShoppingList.Presentation.Framework
{
    public abstract class PropertyChangedBase : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// CallerMemberName supplies the calling property's name; the return value is true only
		/// when the field actually changed and the event was raised.
		/// </summary>
		protected bool SetAndNotify<T>(ref T field, T value, [CallerMemberName]string propertyName = null)
		{
			if (EqualityComparer<T>.Default.Equals(field, value))
				return false;

			field = value;
			NotifyPropertyChanged(propertyName);
			return true;
		}

		protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
