/*
 * Extends ToolStrip so that items named in DisabledItems look and act disabled: their text turns
 * silver, their image becomes a grayscale copy, and mouse-down on them is ignored. OnCreateControl
 * creates the name list and two name-keyed image dictionaries and subscribes to list changes.
 * ResetImages must fill both dictionaries for every item before names are added, since the change
 * handler indexes them by item name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using Fennemex.Utilities;

namespace Fennemex.Component.Controls
{
	public class ToolStripEx : ToolStrip
	{
		private ObservableCollection<string> ck;

		private Dictionary<string, Image> cl;

		private Dictionary<string, Image> cm;

		[System.ComponentModel.Browsable(false)]
		public ObservableCollection<string> DisabledItems
		{
			get
			{
				return this.ck;
			}
			set
			{
				this.ck = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public Dictionary<string, Image> OriginalImages
		{
			get
			{
				return this.cl;
			}
			set
			{
				this.cl = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public Dictionary<string, Image> DisabledImages
		{
			get
			{
				return this.cm;
			}
			set
			{
				this.cm = value;
			}
		}

		public void ResetImages(ToolStripItem item = null)
		{
			if (this.OriginalImages == null || this.DisabledImages == null)
			{
				return;
			}
			if (item != null)
			{
				Image shown;
				// An item already showing its stored gray copy is disabled, so its gray image is
				// not recorded as its original.
				if (this.DisabledImages.TryGetValue(item.Name, out shown) && shown != null && shown == item.Image)
				{
					return;
				}
				this.OriginalImages[item.Name] = item.Image;
				if (item.Image == null)
				{
					Image oldImage;
					if (this.DisabledImages.TryGetValue(item.Name, out oldImage) && oldImage != null)
					{
						oldImage.Dispose();
					}
					this.DisabledImages[item.Name] = null;
					return;
				}
				// The copy is disposed after conversion, so the dictionary keeps only what
				// GetGrayScaleImage0 returns.
				Bitmap bitmap2 = new Bitmap(item.Image);
				this.DisabledImages[item.Name] = PubFuns.GetGrayScaleImage0(bitmap2);
				bitmap2.Dispose();
				bitmap2 = null;
				return;
			}
			// A full reset disposes every earlier gray image before rebuilding them all.
			foreach (string current in this.DisabledImages.Keys)
			{
				Image image = this.DisabledImages[current];
				if (image != null)
				{
					image.Dispose();
				}
			}
			this.DisabledImages.Clear();
			foreach (ToolStripItem toolStripItem in this.Items)
			{
				// Originals already recorded are kept, so an item currently shown gray keeps its
				// colored source.
				if (!this.OriginalImages.ContainsKey(toolStripItem.Name))
				{
					this.OriginalImages[toolStripItem.Name] = toolStripItem.Image;
				}
				// Silver marks a disabled item whose Image is the gray copy just disposed, so its
				// stored original is used instead.
				Image source = toolStripItem.ForeColor == Color.Silver ? this.OriginalImages[toolStripItem.Name] : toolStripItem.Image;
				if (source == null)
				{
					Image disabledImage;
					if (this.DisabledImages.TryGetValue(toolStripItem.Name, out disabledImage) && disabledImage != null)
					{
						disabledImage.Dispose();
					}
					this.DisabledImages[toolStripItem.Name] = null;
				}
				else
				{
					Bitmap bitmap = new Bitmap(source);
					this.DisabledImages[toolStripItem.Name] = PubFuns.GetGrayScaleImage0(bitmap);
					bitmap.Dispose();
					bitmap = null;
				}
				// Disabled items get the fresh gray copy in place of the disposed one.
				if (toolStripItem.ForeColor == Color.Silver)
				{
					toolStripItem.Image = this.DisabledImages[toolStripItem.Name];
				}
			}
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			this.DisabledItems = new ObservableCollection<string>();
			this.OriginalImages = new Dictionary<string, Image>();
			this.DisabledImages = new Dictionary<string, Image>();
			base.Renderer = new ToolStripBackcolorRenderer();
			this.DisabledItems.CollectionChanged += new NotifyCollectionChangedEventHandler(this.DisabledItems_CollectionChanged);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// For example, a 100 by 25 strip paints only a 98 by 23 area.
			Rectangle dirtyArea = new Rectangle(0, 0, base.Width - 2, base.Height - 2);
			e.Graphics.SetClip(dirtyArea);
			base.OnPaint(e);
			e.Graphics.ResetClip();
		}

		protected override void OnMouseDown(MouseEventArgs mea)
		{
			ToolStripItem itemAt = base.GetItemAt(mea.X, mea.Y);
			// Clicks on empty space or on items not in the list reach the base handling.
			if (itemAt != null && this.DisabledItems.Contains(itemAt.Name))
			{
				return;
			}
			base.OnMouseDown(mea);
		}

		private void DisabledItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Every change re-checks all items, and the ForeColor tests switch only items whose
			// state differs from the list.
			foreach (ToolStripItem toolStripItem in base.Items)
			{
				if (this.DisabledItems.Contains(toolStripItem.Name))
				{
					if (toolStripItem.ForeColor != Color.Silver)
					{
						toolStripItem.ForeColor = Color.Silver;
						toolStripItem.Image = this.DisabledImages[toolStripItem.Name];
					}
				}
				else if (toolStripItem.ForeColor != Color.White)
				{
					toolStripItem.ForeColor = Color.White;
					toolStripItem.Image = this.OriginalImages[toolStripItem.Name];
				}
			}
		}
	}
}
