/*
 * Wraps an owner-drawn drop-down list of named colours in a user control. A name-to-colour
 * dictionary is filled from the chosen source and optionally re-sorted. The combo box holds one
 * item per entry, while drawing and SelectedColor look entries up by position in the dictionary,
 * so the dictionary's enumeration order decides what each row shows and returns. The outer
 * control's fore colour, back colour and font are copied into the inner combo box, and the text
 * brush and pen are rebuilt on each fore-colour change. SelectedColorChanged is raised by the
 * combo's own index change for a real selection, and by the SelectedIndex setter when the
 * selection is cleared.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing;
using System.Linq;

namespace Kolory
{
	public enum ColorsSource
	{
		Color,
		SystemColors,
		KnownColor
	}

	public enum DisplayMode
	{
		ColorAndText,
		OnlyColor,
		OnlyText
	}

	public partial class ColorComboBox : UserControl
	{
		#region Enumeratory

		public enum ColorComparingMethod
		{
			Alphabetic,
			RGB,
			HSB, Luminocity
		}

		#endregion

		/// <summary>
		/// Orders name/colour pairs by the method given at construction. Every numeric method falls
		/// back to alpha, so colours that tie on the other channels still get a fixed order.
		/// </summary>
		class ColorComparer : IComparer<KeyValuePair<string, Color>>
		{
			public ColorComparingMethod Method = ColorComparingMethod.Alphabetic;

			public ColorComparer(ColorComparingMethod method)
			{
				Method = method;
			}

			public int Compare(KeyValuePair<string, Color> x, KeyValuePair<string, Color> y)
			{
				switch (Method)
				{
					case ColorComparingMethod.RGB:
						{
							int porównanie = x.Value.R.CompareTo(y.Value.R);

							if (porównanie != 0)
								return porównanie;

							porównanie = x.Value.G.CompareTo(y.Value.G);

							if (porównanie != 0)
								return porównanie;

							porównanie = x.Value.B.CompareTo(y.Value.B);

							if (porównanie != 0)
								return porównanie;

							return x.Value.A.CompareTo(y.Value.A);
						}
					// Hue is compared first, so greys, whose hue is 0, and reds come before any
					// green (hue 120), whatever their brightness.
					case ColorComparingMethod.HSB:
						{
							int porównanie = x.Value.GetHue().CompareTo(y.Value.GetHue());

							if (porównanie != 0)
								return porównanie;

							porównanie = x.Value.GetSaturation().CompareTo(y.Value.GetSaturation());

							if (porównanie != 0)
								return porównanie;

							porównanie = x.Value.GetBrightness().CompareTo(y.Value.GetBrightness());

							if (porównanie != 0)
								return porównanie;

							return x.Value.A.CompareTo(y.Value.A);
						}
					// A weighted sum in which green dominates. Pure red (255,0,0) gives 61.455 and
					// pure green (0,255,0) gives 176.205, so red sorts first.
					case ColorComparingMethod.Luminocity:
						{
							double jasnośćX = 0.241 * x.Value.R + 0.691 * x.Value.G + 0.068 * x.Value.B;
							double jasnośćY = 0.241 * y.Value.R + 0.691 * y.Value.G + 0.068 * y.Value.B;

							int porównanie = jasnośćX.CompareTo(jasnośćY);

							if (porównanie != 0)
								return porównanie;

							return x.Value.A.CompareTo(y.Value.A);
						}
					// Alphabetic, and any other value, compares the names with string.CompareTo,
					// which is culture-sensitive.
					default:
							return x.Key.CompareTo(y.Key);
				}
			}
		}

		/// <summary>
		/// The insertion order of this dictionary is the item order. Positions here are paired with
		/// combo-box indices through ElementAt.
		/// </summary>
		private Dictionary<string, Color> kolory = new Dictionary<string, Color>();
		private ColorComparingMethod sortingMethod;
		private ColorsSource colorsSource = ColorsSource.Color;
		private DisplayMode displayMode;

		/// <summary>
		/// Brush and pen in the control's ForeColor, used for item text and swatch borders. They
		/// are owned here and replaced on every ForeColor change.
		/// </summary>
		private SolidBrush pędzelTekstu;
		private Pen pióroTekstu;

		[Category("JM")]
		public event EventHandler SelectedColorChanged;

		private void OnSelectedColorChanged()
		{
			if (SelectedColorChanged != null)
				SelectedColorChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Text drawn in the box when no item is selected (index -1).
		/// </summary>
		private string nazwaNieustalonegoKoloru = "Nieustalony";
		private bool sorted = false;

		public ColorComboBox()
		{
			InitializeComponent();

			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);

			// Calling the handlers once before subscribing copies the initial colours and font
			// into the inner combo box. It also creates the text brush and pen that drawing needs.
			ColorComboBox_ForeColorChanged(null, EventArgs.Empty);
			ColorComboBox_BackColorChanged(null, EventArgs.Empty);
			ColorComboBox_FontChanged(null, EventArgs.Empty);

			this.ForeColorChanged += new EventHandler(ColorComboBox_ForeColorChanged);
			this.BackColorChanged += new EventHandler(ColorComboBox_BackColorChanged);
			this.FontChanged += new EventHandler(ColorComboBox_FontChanged);

			ustawZestawKolorów();

			if (Sorted)
				sortujZestawKolorów();

			// Selecting the first entry raises SelectedColorChanged through
			// comboBox_SelectedIndexChanged.
			comboBox.SelectedIndex = 0;
		}

		void ColorComboBox_ForeColorChanged(object sender, EventArgs e)
		{
			comboBox.ForeColor = this.ForeColor;

			// The brush and pen of the previous colour are released before they are replaced.
			pędzelTekstu?.Dispose();
			pióroTekstu?.Dispose();
			pędzelTekstu = new SolidBrush(this.ForeColor);
			pióroTekstu = new Pen(this.ForeColor);
		}

		void ColorComboBox_BackColorChanged(object sender, EventArgs e)
		{
			comboBox.BackColor = this.BackColor;
		}

		void ColorComboBox_FontChanged(object sender, EventArgs e)
		{
			comboBox.Font = this.Font;
		}

		/// <summary>
		/// Layout example: for an itemRect at (0,0) with height 17, ColorAndText draws a 30×15
		/// swatch at (1,1) and the text at x 33. OnlyColor fills the whole row, inset by one pixel.
		/// </summary>
		private static void DrawItem(Graphics g, Rectangle itemRect, Brush brush, string colorName, Font font, Brush textBrush, Pen textPen, DisplayMode displayMode)
		{
			switch (displayMode)
			{
				case DisplayMode.ColorAndText:
					Rectangle r = new Rectangle(itemRect.X + 1, itemRect.Y + 1, 30, itemRect.Height - 2);

					g.FillRectangle(brush, r);
					g.DrawRectangle(textPen, r);
					g.DrawString(colorName, font, textBrush, r.X + 32, r.Y);

					break;
				case DisplayMode.OnlyColor:
					r = new Rectangle(itemRect.X + 1, itemRect.Y + 1, itemRect.Width - 2, itemRect.Height - 2);

					g.FillRectangle(brush, r);
					g.DrawRectangle(textPen, r);
					break;
				case DisplayMode.OnlyText:
						g.DrawString(colorName, font, textBrush, itemRect.X + 1, itemRect.Y + 1);
					break;
				default:
					break;
			}
		}

		private void comboBox_DrawItem(object sender, DrawItemEventArgs e)
		{
			Graphics g = e.Graphics;

			Rectangle itemRect = e.Bounds;

			SolidBrush backgroundBrush = new SolidBrush(this.BackColor);
			Brush textBrush = pędzelTekstu;
			Pen textPen = pióroTekstu;

			// Focus, selection or hot-tracking switches to the system highlight colours. The
			// system brush and pen are shared objects, so only backgroundBrush is disposed below.
			if ((e.State & DrawItemState.Focus) == DrawItemState.Focus ||
				(e.State & DrawItemState.Selected) == DrawItemState.Selected ||
				(e.State & DrawItemState.HotLight) == DrawItemState.HotLight)
			{
				backgroundBrush.Color = SystemColors.Highlight;
				textBrush = SystemBrushes.HighlightText;
				textPen = SystemPens.HighlightText;
			}

			g.FillRectangle(backgroundBrush, itemRect);
			backgroundBrush.Dispose();

			// Index -1 is the edit area with nothing selected, drawn as a transparent swatch with
			// the placeholder name.
			if (e.Index >= 0)
			{
				string name = kolory.ElementAt(e.Index).Key;
				using (Brush brush = new SolidBrush(kolory.ElementAt(e.Index).Value))
					DrawItem(g, itemRect, brush, name, this.Font, textBrush, textPen, displayMode);
			}
			else
				DrawItem(g, itemRect, Brushes.Transparent, nazwaNieustalonegoKoloru, this.Font, textBrush, textPen, displayMode);
		}

		/// <summary>
		/// Takes only public static properties that are declared on the type itself and typed
		/// Color. Each colour is rebuilt from the property name with Color.FromName, so the entry
		/// keeps its name.
		/// </summary>
		private void pobierzZestawKolorówZWłasności(Type typ)
		{
			PropertyInfo[] właściwości = typ.GetProperties(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);

			foreach (PropertyInfo prInfo in właściwości)
				if (prInfo.PropertyType == typeof(Color))
					this.kolory.Add(prInfo.Name, Color.FromName(prInfo.Name));
		}

		/// <summary>
		/// Rebuilds the dictionary and the item list from colorsSource. An unrecognised source
		/// leaves both empty.
		/// </summary>
		private void ustawZestawKolorów()
		{
			this.kolory.Clear();

			switch (colorsSource)
			{
				case ColorsSource.KnownColor:
					string[] kolory = Enum.GetNames(typeof(KnownColor));

					foreach (string nazwaKoloru in kolory)
					{
						this.kolory.Add(nazwaKoloru, Color.FromName(nazwaKoloru));
					}
					break;
				case ColorsSource.Color:
					pobierzZestawKolorówZWłasności(typeof(Color));
					break;
				case ColorsSource.SystemColors:
					pobierzZestawKolorówZWłasności(typeof(SystemColors));
					break;
				default:
					break;
			}

			comboBox.Items.Clear();
			comboBox.Items.AddRange(this.kolory.Keys.ToArray());
		}

		private void sortujZestawKolorów()
		{
			// The selected colour stays selected at its new position.
			Color wybranyKolor = SelectedColor;
			// The sort works on a copy because a dictionary cannot be reordered in place. Clearing
			// and re-adding in sorted order sets the new enumeration order.
			List<KeyValuePair<string, Color>> posortowane = this.kolory.ToList();

			posortowane.Sort(new ColorComparer(sortingMethod));

			kolory.Clear();

			foreach (KeyValuePair<string, Color> kv in posortowane)
			{
				kolory.Add(kv.Key, kv.Value);
			}

			SelectedColor = wybranyKolor;
		}

		#region Właściwości

		[Category("JM")]
		public string NazwaNieustalonegoKoloru
		{
			get { return nazwaNieustalonegoKoloru; }
			set { nazwaNieustalonegoKoloru = value; }
		}

		/// <summary>
		/// Changing the source reloads the entries in source order, then sorts them again if Sorted
		/// is on.
		/// </summary>
		[Category("JM")]
		public ColorsSource ColorsSource
		{
			get { return colorsSource; }
			set
			{
				if (colorsSource != value)
				{
					colorsSource = value;

					ustawZestawKolorów();

					if (Sorted)
						sortujZestawKolorów();
				}
			}

		}

		[Category("JM")]
		public Color SelectedColor
		{
			get
			{
				// Returns Color.Empty when nothing is selected.
				if (SelectedIndex >= 0)
					return kolory.ElementAt(comboBox.SelectedIndex).Value;
				else
					return Color.Empty;
			}
			set
			{
				// Selects the first entry equal to value, found by linear search. If that value is
				// already selected, nothing changes and no event is raised.
				if (!SelectedColor.Equals(value))
				{
					// If no entry equals the value, index stays -1 and the selection is cleared.
					int index = -1;

					for (int i = 0; i < kolory.Count(); i++)
					{
						Color c = kolory.ElementAt(i).Value;

						if (c.Equals(value))
						{
							index = i;
							break;
						}
					}

					SelectedIndex = index;
				}
			}
		}

		[Category("JM")]
		public int SelectedIndex
		{
			get
			{
				return comboBox.SelectedIndex;
			}
			set
			{
				if (comboBox.SelectedIndex != value)
				{
					comboBox.SelectedIndex = value;

					// The combo box's SelectedIndexChanged has raised the event already, unless
					// the selection was cleared.
					if (comboBox.SelectedIndex < 0)
						OnSelectedColorChanged();
				}
			}
		}

		[Category("JM")]
		public ColorComparingMethod SortingMethod
		{
			get { return sortingMethod; }
			set
			{
				if (sortingMethod != value)
				{
					sortingMethod = value;

					if (Sorted)
						sortujZestawKolorów();
				}
			}
		}

		/// <summary>
		/// Turning sorting off keeps the current order. Source order returns only when ColorsSource
		/// changes and reloads the entries.
		/// </summary>
		[Category("JM")]
		public bool Sorted
		{
			get { return sorted; }
			set
			{
				if (sorted != value)
				{
					sorted = value;

					if (Sorted)
						sortujZestawKolorów();
				}
			}
		}

		[Category("JM")]
		public DisplayMode DisplayMode
		{
			get
			{
				return displayMode;
			}
			set
			{
				// Refresh repaints at once so rows are drawn in the new mode. It runs even when
				// the value is unchanged.
				displayMode = value;

				this.Refresh();
			}
		}

		#endregion

		#region Metody

		/// <summary>
		/// A cleared selection is ignored here because the SelectedIndex setter signals it, so a
		/// clear made through that setter raises the event only once.
		/// </summary>
		private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (comboBox.SelectedIndex < 0)
				return;

			OnSelectedColorChanged();
		}

		#endregion
	}
}
