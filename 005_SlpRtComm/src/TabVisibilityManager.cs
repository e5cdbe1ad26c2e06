/*
 * Hides and shows TabControl pages by keeping its own list of the pages present at construction,
 * each marked visible. It rebuilds the control's page collection from that list whenever one flag
 * changes.
 */
using System.Windows.Forms;

namespace Navigation
{
	internal class TabVisibilityManager
	{
		private TabVisibilityManager.TabPageEntry[] pages;

		private TabControl tabControl;

		public TabVisibilityManager(TabControl tabControl)
		{
			this.tabControl = tabControl;
			this.pages = new TabVisibilityManager.TabPageEntry[this.tabControl.TabPages.Count];
			for (int i = 0; i < this.tabControl.TabPages.Count; i++)
			{
				this.pages[i] = new TabVisibilityManager.TabPageEntry(this.tabControl.TabPages[i], true);
			}
		}

		/// <summary>
		/// index counts into the list taken at construction, not the control's current pages, and
		/// the rebuild keeps the original order. A page added to the control later is not in that
		/// list, so it is dropped on the next rebuild. An unchanged flag returns early without
		/// touching the control.
		/// </summary>
		public void SetTabPageVisible(int index, bool visible)
		{
			if (this.pages[index].visible == visible)
			{
				return;
			}
			this.pages[index].visible = visible;
			// Suspending layout makes the clear and re-add happen as a single layout pass.
			this.tabControl.SuspendLayout();
			this.tabControl.TabPages.Clear();
			foreach (TabVisibilityManager.TabPageEntry entry in this.pages)
			{
				if (entry.visible)
				{
					this.tabControl.TabPages.Add(entry.page);
				}
			}
			this.tabControl.ResumeLayout();
		}

		private class TabPageEntry
		{
			public TabPageEntry(TabPage page, bool visible)
			{
				this.page = page;
				this.visible = visible;
			}

			public TabPage page;

			public bool visible;
		}
	}
}
