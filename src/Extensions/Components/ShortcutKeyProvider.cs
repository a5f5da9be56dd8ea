/*
 * Lets the designer give each Button and ToolStripButton a ShortcutKeys value, stored in a
 * dictionary keyed by the control. PerformClickByKeys checks the dictionary for controls mapped to
 * the given keys. It clicks the first Button or ToolStripButton it finds and reports whether a
 * click happened.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Extensions.Components
{
	/// <summary>
	/// Uiに対してShortcutKeysプロパティを追加できます。
	/// アプリケーションのForm.KeyPreviewプロパティをtrueに設定し、
	/// Form.KeyUpイベントで、ShortcutKeyProvider.PerformClickByKeysメソッドを呼ぶことによって、
	/// Uiにはショートカットが設定されます。
	/// </summary>
	[Category("Extensions")]
	[ProvideProperty("ShortcutKeys",typeof(MarshalByRefObject))]
	public class ShortcutKeyProvider : Component, IExtenderProvider
	{
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}

		public ShortcutKeyProvider()
		{
			InitializeComponent();
		}

		public ShortcutKeyProvider(IContainer container)
		{
			container.Add(this);

			InitializeComponent();
		}

		// shortcutKeysプロパティ管理用ディクショナリ。
		private Dictionary<MarshalByRefObject, Keys> shortcutKeys = new Dictionary<MarshalByRefObject, Keys>();

		#region IExtenderProvider メンバ

		/// <summary>
		/// Limits the extra property to Button and ToolStripButton, the two types
		/// PerformClickByKeys can click.
		/// </summary>
		bool IExtenderProvider.CanExtend(object extendee)
		{
			if (extendee is Button || extendee is ToolStripButton) return true;
			else return false;
		}

		#endregion

		/// <summary>
		/// A default of None lets the designer omit controls with no shortcut from generated code.
		/// </summary>
		[DefaultValue(typeof(Keys), "None")]
		public Keys GetShortcutKeys(MarshalByRefObject ctrl)
		{
			if(shortcutKeys.ContainsKey(ctrl))return shortcutKeys[ctrl];
			return Keys.None;
		}

		/// <summary>
		/// Setting None keeps the entry in the dictionary instead of removing it.
		/// </summary>
		public void SetShortcutKeys(MarshalByRefObject ctrl, Keys value)
		{
			if (shortcutKeys.ContainsKey(ctrl)) 
				shortcutKeys[ctrl] = value;
			else
				shortcutKeys.Add(ctrl, value);
		}

		public bool PerformClickByKeys(Keys keyData)
		{
			if (!shortcutKeys.ContainsValue(keyData)) return false;
			
			// When several controls share the same keys, only one is clicked, chosen by dictionary
			// enumeration order.
			foreach (KeyValuePair<MarshalByRefObject, Keys> pair in shortcutKeys)
				if (pair.Value == keyData)
				{
					if (pair.Key is Button)
					{
						((Button)pair.Key).PerformClick();
						return true;
					}
					else if (pair.Key is ToolStripButton)
					{
						((ToolStripButton)pair.Key).PerformClick();
						return true;
					}
				}

			return false;
		}
	}
}
