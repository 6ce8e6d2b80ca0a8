/*
 * Shows dispatch users from a DispatchSubscriberList in an owner-drawn WinForms ComboBox, with an
 * icon per user and greyed text for unavailable ones. Assigning the subscriber list hooks its
 * status events, and those events call ReloadUserList, which rebuilds the items through
 * Shared.UIHandler by applying the show flags. Typed text is turned into a user by
 * SelectByNameOrId when Enter is pressed, or on losing focus after a key press. SelectedUser
 * replaces SelectedItem, which throws. ComboBoxItem wraps one status, and a null status marks the
 * default entry.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DispatchCore.UserManager;

namespace TurboVUi
{
	/// <summary>
	/// Summary description for ZenroBex User Combobox.
	/// </summary>
	public class TurboVUi_User_Combobox : ComboBox
	{
		/// <summary>
		/// These flags decide which statuses RebuildItems keeps, and each property setter below
		/// reloads the list after changing one.
		/// </summary>
		private bool showClients;
		private bool showOfflineRadios;
		private bool showOnlineRadios;
		private bool showRadioGroups;
		private ImageList imageList;
		/// <summary>
		/// Assigning this public field directly does not reload the list; only the ShowDefaultUser
		/// setter does.
		/// </summary>
		public bool showDefaultUser;

		/// <summary>
		/// Set by any key press and cleared after LostFocus resolves the text, so focus loss after
		/// only mouse use leaves the selection alone.
		/// </summary>
		private bool hasKeyPressed;

		private DispatchSubscriberList subscriberList;
		
		public TurboVUi_User_Combobox()
		{
			showClients = true;
			showOfflineRadios = true;
			showOnlineRadios = true;
			showRadioGroups = true;
			showDefaultUser = true; 
			
			// Any failure here is swallowed and construction continues.
			try
			{
				Shared.UIHandler.Instance.SetSynchronizationContextOnKnownUIThread();
			}
			catch { }
			

			imageList = TurboVUi_Client_Helper.GetUserImageList();
			this.Sorted = false;
			this.DrawMode = DrawMode.OwnerDrawFixed;
			// Rows are as tall as one icon so each item fits its image.
			this.ItemHeight = imageList.ImageSize.Height;
			this.KeyPress += new KeyPressEventHandler(ZenroBex_User_Combobox_KeyPress);

			this.GotFocus += new EventHandler(ZenroBex_User_Combobox_GotFocus);
			this.LostFocus += new EventHandler(ZenroBex_User_Combobox_LostFocus);

			// Going through the property rather than the field hooks the events and fills the
			// items at once.
			DispatchSubscriberList = new DispatchSubscriberList(new GatewaySubscriberList(true));
			
		}

		public DispatchSubscriberList DispatchSubscriberList
		{
			get{
                return subscriberList;
            }
			set
			{
				// The old list is unhooked first so that events from a replaced list no longer
				// reload this box.
				if (subscriberList != null)
				{
					subscriberList.OnStatusChange -= new OnDispatchSubscriberStatusChangeDel(subscriberList_OnStatusChange);
					subscriberList.OnStatusesChange -= new OnDispatchSubscribersStatusesChangeDel(SubscriberList_OnStatusesChange);
					subscriberList.OnStatusRemove -= new OnDispatchSubscriberStatusRemoveDel(subscriberList_OnStatusRemove);
					subscriberList.OnStatusesRemove -= new OnDispatchSubscribersStatusesRemoveDel(SubscriberList_OnStatusesRemove);
				}

				// The new value must not be null, since its events are hooked right away.
				subscriberList = value;

				subscriberList.OnStatusChange += new OnDispatchSubscriberStatusChangeDel(subscriberList_OnStatusChange);
				subscriberList.OnStatusesChange += new OnDispatchSubscribersStatusesChangeDel(SubscriberList_OnStatusesChange);
				subscriberList.OnStatusRemove += new OnDispatchSubscriberStatusRemoveDel(subscriberList_OnStatusRemove);
				subscriberList.OnStatusesRemove += new OnDispatchSubscribersStatusesRemoveDel(SubscriberList_OnStatusesRemove);

				this.ReloadUserList();
			}
		}

		/// <summary>
		/// A removal only matters if the removed user is currently one of the items.
		/// </summary>
		private void subscriberList_OnStatusRemove(User user)
		{
			if (ContainsUser(user))
			{
				this.ReloadUserList();
			}
		}

		private void SubscriberList_OnStatusesRemove(User[] users)
		{
			bool containsUser = false;
			for (int i = 0; i < users.Length; i++)
			{
				if (ContainsUser(users[i]))
				{
					containsUser = true;
					break;
				}
			}
			if (containsUser)
			{
				this.ReloadUserList();
			}
		}

		/// <summary>
		/// Only a user not yet listed forces a reload; changes to users already listed leave the
		/// items as they are.
		/// </summary>
		private void subscriberList_OnStatusChange(DispatchSubscriberStatus status)
		{
			if (!ContainsUser(status.User))
			{
				this.ReloadUserList();
			}
		}

		/// <summary>
		/// The scan stops at the first unlisted user, because one reload covers the whole batch.
		/// </summary>
		private void SubscriberList_OnStatusesChange(DispatchSubscriberStatus[] statuses)
		{
			bool hasUnlistedUser = false;
			for(int i = 0; i < statuses.Length; i++)
			{
				if (!ContainsUser(statuses[i].User))
				{
					hasUnlistedUser = true;
					break;
				}
			}
			if (hasUnlistedUser)
			{
				this.ReloadUserList();
			}
		}

		/// <summary>
		/// Determines whether this SubscriberStatusList contains the subscriber.
		/// </summary>
		/// <param name="user">The subscriber to search for.</param>
		/// <returns></returns>
		private bool ContainsUser(User user)
		{
			lock (this)
			{
				// Matching uses IsEqualTo, so the default item's unknown-id user takes part as
				// well.
				foreach (ComboBoxItem item in Items)
				{
					if (user.IsEqualTo(item.User))
					{
						return true;
					}
				}
				return false;
			}
		}
        public bool ShowClients
        {
            get { return this.showClients; }
            set
            {
                this.showClients = value;
                this.ReloadUserList();
            }
        }
        public bool ShowOfflineRadios
        {
            get { return this.showOfflineRadios; }
            set
            {
                this.showOfflineRadios = value;
                this.ReloadUserList();
            }
        }
        public bool ShowOnlineRadios
        {
            get { return this.showOnlineRadios; }
            set
            {
                this.showOnlineRadios = value;
                this.ReloadUserList();
            }
        }
        public bool ShowRadioGroups
        {
            get { return this.showRadioGroups; }
            set
            {
                this.showRadioGroups = value;
                this.ReloadUserList();
            }
        }
		public bool ShowDefaultUser
		{
			get { return this.showDefaultUser; }
			set
			{
				this.showDefaultUser = value;
				this.ReloadUserList();
			}
		}

		private void ZenroBex_User_Combobox_GotFocus(object sender, EventArgs e)
		{
			// All text is selected on focus, so typing replaces it.
			this.Select(0, this.Text.Length);
		}

		private void ZenroBex_User_Combobox_LostFocus(object sender, EventArgs e)
		{
			if (hasKeyPressed)
			{
                SelectByNameOrId(this.Text); // don't execute SelectItem() here, or Status will jump to OK when CB has lost focus
                hasKeyPressed = false;
			}
		}

		private void ZenroBex_User_Combobox_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Enter resolves the text at once, and Handled stops the key from being processed
			// further.
			if(e.KeyChar ==  (char)Keys.Enter)
			{
				SelectByNameOrId(this.Text);
				e.Handled=true; 
			}
			// Enter sets the flag too, so the text is resolved again when focus leaves.
			hasKeyPressed = true;
		}

		/// <summary>
		/// Hides the base property for callers using this type, and any get or set throws. Internal
		/// code reaches the real value through base.SelectedItem.
		/// </summary>
		public new object SelectedItem
		{
			get {throw new Exception("This property has been replaced by SelectedUser");}
			set {throw new Exception("This property has been replaced by SelectedUser");}
		}

		public void SelectByNameOrId(string str)
		{
            lock (this)
            {
                // Matching runs in three passes and the first hit wins: exact name, then a typed
                // text that contains an item's name, then a typed text that is an item's id.
                str = str.ToLower();
                
                // see if the string is exactly the name of a User
                foreach (ComboBoxItem comboBoxUserItem in this.Items)
                {
                    // The comboBoxUserItem HAS to be lower case, otherwise the string comparison
                    // will not work. The string is already lower case.
                    if (str == comboBoxUserItem.User.name.ToLower())
                    {
                        this.SelectedUser = comboBoxUserItem.User;
                        return;
                    }
                }

                // no exact name hit, now see if just containing a name
                foreach (ComboBoxItem comboBoxUserItem in this.Items)
                {
                    // Empty string would trivially match, so avoid
                    if (!String.IsNullOrEmpty(comboBoxUserItem.User.name) &&
                        str.Contains(comboBoxUserItem.User.name.ToLower()))
                    {
                        // With an item named "Bob", typing "call bob" misses the exact pass and
                        // matches here. When several names are contained, the earliest item wins.
                        this.SelectedUser = comboBoxUserItem.User;
                        return;
                    }
                }

                // no name match, maybe the user types in an Id as number
                foreach (ComboBoxItem comboBoxUserItem in this.Items)
                {
                    // The id is compared as text, so "12" matches id 12 but "012" does not.
                    if (str == comboBoxUserItem.User.id.ToString())
                    {
                        this.SelectedUser = comboBoxUserItem.User;
                        return;
                    }
                }
            }

			// nothing found: the typed text stays, so a typed radio id can still be called
			string typed = this.Text;
			this.SelectedUser = User.CreateUnknownId();
			this.Text = typed;
			return;
		}

		public User SelectedUser
		{
			get
			{
				ComboBoxItem comboboxUserItem = base.SelectedItem as ComboBoxItem;
                if (comboboxUserItem == null)
				{
					// Nothing is selected, so an unknown-id user is returned instead of null.
					return User.CreateUnknownId();
				}
                return comboboxUserItem.User;
			}
			set
			{
				lock(this)
				{
					foreach (ComboBoxItem comboBoxUserItem in this.Items)
					{
						// There is no break, so the last equal item wins, and if no item is equal
						// the selection stays unchanged.
						if (comboBoxUserItem.User.IsEqualTo(value))
						{
							base.SelectedItem = comboBoxUserItem;
						}
					}
				}
			}
		}
		private void ReloadUserList()
		{
			// Item changes go through UIHandler.Invoke rather than calling RebuildItems directly.
			Shared.UIHandler.Instance.Invoke(new MethodInvoker(RebuildItems));
		}
		
		protected override void OnDrawItem(DrawItemEventArgs ea)
		{
			ea.DrawBackground();
			ea.DrawFocusRectangle();
			Size iSize = this.imageList.ImageSize;
			Rectangle bounds = ea.Bounds;
			try
			{
                // An Index of -1 makes the indexer throw, and the empty catch then leaves only the
                // background drawn.
                if (this.Items[ea.Index] != null)
                {
                    if (this.Items[ea.Index] is ComboBoxItem)
                    {
                        ComboBoxItem comboBoxUserItem = this.Items[ea.Index] as ComboBoxItem;
                        int imageIndex = TurboVUi_Client_Helper.GetImageIndexFromUser(comboBoxUserItem.User, comboBoxUserItem.IsAvailable);
                        this.imageList.Draw(ea.Graphics, bounds.Left, bounds.Top, imageIndex);
                        // Unavailable items are drawn in grey 140,140,140, and available ones in
                        // the normal foreground colour.
                        Color col = comboBoxUserItem.IsAvailable ? ea.ForeColor : Color.FromArgb(140, 140, 140);
                        // A user with id 0 is labelled "(Default)" instead of by its name.
                        string userName = comboBoxUserItem.User.id == 0 ? "(Default)" : comboBoxUserItem.User.ToString();
                        using (SolidBrush brush = new SolidBrush(col))
                            ea.Graphics.DrawString(userName, ea.Font, brush, (float)(bounds.Left + iSize.Width + 5), (float)(bounds.Top + 3));
                    }
                    else
                    {
                        object combItm = this.Items[ea.Index];
                        using (SolidBrush brush = new SolidBrush(ea.ForeColor))
                            ea.Graphics.DrawString(combItm.ToString(), ea.Font, brush, (float)(bounds.Left + iSize.Width + 5), (float)(bounds.Top + 3));
                    }
                }

                base.OnDrawItem(ea);
            
			}catch{}
		}
		private void RebuildItems()
		{
			// Clearing drops the current selection, so SelectedUser returns the unknown-id user
			// until it is set again.
			Items.Clear();
			if (showDefaultUser)
				Items.Add(new ComboBoxItem());
			foreach (DispatchSubscriberStatus status in DispatchSubscriberList.GetAllUserStatuses())
			{
				User user = status.User;

				// Clients appear only when available, and radios that are not groups appear online
				// or offline per flag. Groups appear whatever their availability: a radio group
				// that is offline still shows if ShowRadioGroups is true.
				if (
					(showClients	&& 	user.isClient && status.IsAvailable) ||
					(showOnlineRadios && user.isMototrboRadio && !user.isGroup && status.IsAvailable) ||
					(showOfflineRadios && user.isMototrboRadio && !user.isGroup && !status.IsAvailable) ||
					(ShowRadioGroups && user.isMototrboRadio && user.isGroup))
				{
					Items.Add(new ComboBoxItem(status));
				}
			}
		}
	}

	/// <summary>
	/// Holds one subscriber status for a row, where a null status stands for the default entry.
	/// </summary>
	internal class ComboBoxItem
	{
		private DispatchSubscriberStatus status;
		public ComboBoxItem()
		{
			this.status = null;
		}
		public ComboBoxItem(DispatchSubscriberStatus status)
		{
			this.status = status;
		}
		
		public User User
		{
			get{
				if (this.status != null)
					return this.status.User;
				// The default entry reports an unknown-id user, never null.
				return User.CreateUnknownId();
			}
		}

		public bool IsAvailable
		{
			get
			{
				// The default entry always counts as available, so it is drawn in the normal
				// colour.
				return this.status == null || this.status.IsAvailable;
			}
		}

		public override string ToString()
		{
			if (this.status != null)
			{
				return this.status.User.ToString();
			}
			// This text is what the combo box uses for the default entry, for example as its Text
			// when selected.
			return "(Default)";
		}
	}
}
