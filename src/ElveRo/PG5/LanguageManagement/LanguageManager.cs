/*
 * Looks up translated UI texts by key and applies them to controls. The texts for the static
 * Language, "en" by default, are read once per language from an embedded key=value resource and
 * cached in a static dictionary shared by every instance. GetMessage returns an empty string for
 * an unknown key. SetControlLanguage walks a control tree and sets each control's and ToolStrip
 * item's Text from the key "OwnerName.ItemName", leaving Text unchanged where no text is found.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace ElveRo.PG5.LanguageManagement
{
	public class LanguageManager
	{
		private static string m_sLanguage = "en";
		private static Dictionary<string, Dictionary<string, string>> m_Texts = new Dictionary<string, Dictionary<string, string>>();
		private Control m_Owner;

		public LanguageManager(Control owner)
		{
			m_Owner = owner;
		}

		public static string Language
		{
			get { return m_sLanguage; }
			set { m_sLanguage = value; }
		}

		public string GetMessage(string sKey)
		{
			string sText;
			if (GetTexts().TryGetValue(sKey, out sText))
				return sText;
			return string.Empty;
		}

		public void SetControlLanguage(Control control)
		{
			SetText(control.Name, control);
			foreach (Control child in control.Controls)
				SetControlLanguage(child);
			if (control is ToolStrip)
			{
				foreach (ToolStripItem item in ((ToolStrip)control).Items)
					SetText(item.Name, item);
			}
		}

		private void SetText(string sName, object target)
		{
			// The prefix is the owner's Name, not the parent's: owner "MainForm" and child "btnOk"
			// give the key "MainForm.btnOk".
			string sText = GetMessage(string.Format("{0}.{1}", m_Owner.Name, sName));
			if (sText.Length == 0)
				return;
			if (target is Control)
				((Control)target).Text = sText;
			else
				((ToolStripItem)target).Text = sText;
		}

		private static Dictionary<string, string> GetTexts()
		{
			lock (m_Texts)
			{
				Dictionary<string, string> texts;
				if (!m_Texts.TryGetValue(m_sLanguage, out texts))
				{
					texts = new Dictionary<string, string>();
					Stream stream = typeof(LanguageManager).Assembly.GetManifestResourceStream(string.Format("ElveRo.PG5.LanguageManagement.Language_{0}.txt", m_sLanguage));
					// With no resource for the language, an empty dictionary is cached, so every
					// lookup in that language returns "".
					if (stream != null)
					{
						using (StreamReader reader = new StreamReader(stream))
						{
							string sLine;
							while ((sLine = reader.ReadLine()) != null)
							{
								int i = sLine.IndexOf('=');
								// Lines without '=' or starting with '=' are skipped. Only the
								// first '=' splits, so a text may itself contain '=', and a later
								// duplicate key overwrites an earlier one.
								if (i > 0)
									texts[sLine.Substring(0, i)] = sLine.Substring(i + 1);
							}
						}
					}
					m_Texts[m_sLanguage] = texts;
				}
				return texts;
			}
		}
	}
}
