/*
 * Wraps Windows Forms Help.ShowHelp to open the help file named by HelpFiles at a topic, at its
 * table of contents or at a keyword-index entry. The overloads without a parent pass null as the
 * parent control.
 */
using System;
using System.Windows.Forms;

namespace ElveRo.PG5.HelpManagement
{
	public class HelpManager
	{
		private string m_sHelpFiles;

		public string HelpFiles
		{
			get { return m_sHelpFiles; }
			set { m_sHelpFiles = value; }
		}

		public void ShowTopic(Control parent, string sTopic)
		{
			Help.ShowHelp(parent, m_sHelpFiles, HelpNavigator.Topic, sTopic);
		}

		public void ShowTopic(string sTopic)
		{
			ShowTopic(null, sTopic);
		}

		public void ShowContents(Control parent)
		{
			Help.ShowHelp(parent, m_sHelpFiles, HelpNavigator.TableOfContents, null);
		}

		public void ShowContents()
		{
			ShowContents(null);
		}

		public void ShowKeyword(string sKeyword)
		{
			Help.ShowHelp(null, m_sHelpFiles, HelpNavigator.KeywordIndex, sKeyword);
		}
	}
}
