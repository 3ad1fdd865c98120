using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolvoZa
{
	/// <summary>
	/// While items are dragged over the list, InsertionMark follows the mouse: Index is the item
	/// under it, AppearsAfterItem tells its lower half. The DragOver handlers run first, and a
	/// drag they leave at DragDropEffects.None gets no mark. The mark is cleared after the drop.
	/// </summary>
	public class EsListView : ListView
	{
		protected override void OnDragOver(DragEventArgs e)
		{
			base.OnDragOver(e);
			int index = -1;
			if (e.Effect != DragDropEffects.None)
			{
				Point point = PointToClient(new Point(e.X, e.Y));
				ListViewItem item = GetItemAt(point.X, point.Y);
				if (item != null)
				{
					index = item.Index;
					Rectangle bounds = item.Bounds;
					InsertionMark.AppearsAfterItem = point.Y > bounds.Top + bounds.Height / 2;
				}
			}
			InsertionMark.Index = index;
		}

		protected override void OnDragLeave(EventArgs e)
		{
			InsertionMark.Index = -1;
			base.OnDragLeave(e);
		}

		protected override void OnDragDrop(DragEventArgs e)
		{
			base.OnDragDrop(e);
			InsertionMark.Index = -1;
		}
	}
}
