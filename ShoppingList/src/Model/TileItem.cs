/*
 * Holds the display data for one tile as plain get/set properties. The class raises no change
 * notifications, so a view bound to it does not see later edits. DisplayNotification is computed
 * from Notification on every read and is true only when Notification is neither null nor empty.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace ShoppingList.Model
{
  public class TileItem
  {
    private string _ImageUri;
    public string ImageUri
    {
      get { return _ImageUri; }
      set { _ImageUri = value; }
    }

    // title
    private string _Title;
    public string Title
    {
      get { return _Title; }
      set { _Title = value; }
    }

    private string _Notification;
    public string Notification
    {
      get { return _Notification; }
      set { _Notification = value; }
    }

    public bool DisplayNotification
    {
      get
      {
        return string.IsNullOrEmpty(Notification) == false;
      }
    }

    private string _Message;
    public string Message
    {
      get { return _Message; }
      set { _Message = value; }
    }

    private string _GroupTag;
    public string GroupTag
    {
      get { return _GroupTag; }
      set { _GroupTag = value; }
    }

    /// <summary>
    /// The command is stored exactly as given and may be null, so whatever binds to it must handle
    /// the case where no command is set.
    /// </summary>
    private System.Windows.Input.ICommand _TapCommand;
    public System.Windows.Input.ICommand TapCommand
    {
      get { return _TapCommand; }
      set { _TapCommand = value; }
    }
  }
}
