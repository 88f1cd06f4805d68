/*
 * Fills an Outlook-style bar with element templates grouped into categories. DeferredConstructor
 * has to run first, because every TemplateToCategory constructor resolves its category name
 * through the shared resource manager it sets. MapTemplatesToCategory stores the mapping and
 * rebuilds the bar in two passes: one category per distinct name, then one button per template
 * that the building blocks can supply. Each button is paired with its template so that
 * GetElementTemplateFromItem can turn a clicked item back into a template.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Resources;
using System.Windows.Forms;
using OutlookBar;
using LorviTor;
using System.Xml;

namespace SELDATRO.Editor
{
	/// <summary>
	/// Toolbox that shows the element templates grouped by category.
	/// </summary>
	public class Toolbox : OutlookBar.OutlookBar
	{
		private TemplateToCategory[] _arr;

		private System.Windows.Forms.ImageList _imageList;

		public Toolbox()
		{
			//
			// Required for Windows Form Designer support
			//
			try 
			{
				InitializeComponent();
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message);
			}
		}

		~Toolbox()
		{
			Categories.Clear();
		}

		public void DeferredConstructor(ResourceManager resources)
		{
			// The resource manager is static and shared by every TemplateToCategory, so setting it
			// here affects all mappings created afterwards.
			TemplateToCategory._resources = resources;
		}

		public void MapTemplatesToCategory(IBuildingBlocks buildingblocks, TemplateToCategory[] mapping)
		{
			_arr = mapping;

			LoadTemplates(buildingblocks);
		}

		protected void LoadTemplates(IBuildingBlocks buildingblocks)
		{
			// Starting fresh
			Categories.Clear();

			// Create categories
			foreach (TemplateToCategory ttc in _arr)
			{
				bool found = false;

				// Looking categories up by their text means that mapping entries repeating a
				// category name still produce only one category.
				foreach (OutlookBarCategory cat in Categories)
				{
					if (cat.Text == ttc.CategoryName)
					{
						// Found category that we won't have to add
						found = true;
						break;
					}
				}

				if (!found)
				{
					OutlookBarCategory category = new OutlookBarCategory(ttc.CategoryName, null);
					category.CategoryLayoutType = CategoryLayoutTypes.TextBelowImage;
					category.BackColor = SystemColors.ControlLight;
					category.CategoryHighlightType = CategoryHighlightTypes.ImageAndText;

					AddCategory(category);
				}
			}

			// This runs only after all categories exist, so every mapped category name already has
			// a target.
			foreach (TemplateToCategory ttc in _arr)
			{
				IElementTemplate template = buildingblocks.GetTemplate(ttc.TemplateID);
				// Ids for which the building blocks return no template are skipped and get no
				// button.
				if (template != null)
				{
					// The first mapping entry with this id decides the category, so an id listed
					// twice gets two buttons, both placed in that first category.
					string category = GetCatgoryForTemplate(template.GetId());

					AddTemplateToCategory(template, category);
				}
			}
		}

		private ArrayList _mapButtonToTemplate = new ArrayList();

		private void AddTemplateToCategory(IElementTemplate template, string category)
		{
			foreach (OutlookBarCategory outlookcategory in Categories)
			{
				// The template is added to every category whose text matches, and the button shows
				// only an image, taken from the first mapping entry with this id.
				if (outlookcategory.Text == category)
				{
					OutlookBarCategoryItem buttonItem = new OutlookBarCategoryItem("", GetImageForTemplate(template.GetId()));
					outlookcategory.AddItem(buttonItem);

					// The pairing is kept because the button carries no reference to its template.
					_mapButtonToTemplate.Add(new ButtonToTemplate(buttonItem, template));
				}
			}
		}

		public IElementTemplate GetElementTemplateFromItem(OutlookBarCategoryItem button)
		{
			foreach (ButtonToTemplate mapping in _mapButtonToTemplate)
			{
				// Items are compared by reference, and null is returned when no recorded button
				// matches.
				if (mapping.Button == button)
				{
					return (mapping.Template);
				}
			}

			return (null);
		}
#region TemplateToCategory

		private string s_userDefinedCategory = "User defined";

		private bool HasCategoryForTemplate(System.Guid templateID)
		{
			foreach (TemplateToCategory temp in _arr)
			{
				if (temp.TemplateID == templateID)
				{
					return (true);
				}
			}

			return (false);
		}

		private string GetCatgoryForTemplate(System.Guid templateID)
		{
			foreach (TemplateToCategory temp in _arr)
			{
				if (temp.TemplateID == templateID)
				{
					return (temp.CategoryName);
				}
			}

			// A template id that no mapping entry lists falls back to this category name.
			return (s_userDefinedCategory);
		}

		private Image GetImageForTemplate(System.Guid templateID)
		{
			foreach (TemplateToCategory temp in _arr)
			{
				if (temp.TemplateID == templateID)
				{
					return (temp.Image);
				}
			}

			return (null);
		}
#endregion

#region Component Designer generated code
		private void InitializeComponent()
		{
		}
#endregion

		public class TemplateToCategory
		{
			private System.Guid _templateID;
			private System.Drawing.Image _image;

			/// <summary>
			/// Resources used to look up the category names.
			/// </summary>
			internal static ResourceManager _resources = null;

			/// <summary>
			/// When an image is given, pixels of this colour are made transparent in place by the
			/// constructor.
			/// </summary>
			private Color _colTransparency = System.Drawing.Color.FromArgb(0, 128, 128);

			public TemplateToCategory(string templateID, string categoryname, System.Drawing.Image image)
			{
				// XmlConvert.ToGuid throws a FormatException when the id string is not a valid
				// GUID.
				_templateID = XmlConvert.ToGuid(templateID);
				// The category name passed in is used as a resource key, so the default name is
				// replaced by the looked-up resource string.
				_categoryname = _resources.GetString(categoryname);
				_image = image;
				if (_image != null)
				{
					Bitmap img = (Bitmap)_image;
					img.MakeTransparent(_colTransparency);
				}
			}

			public System.Drawing.Image Image
			{
				get
				{
					return (_image);
				}
			}

			public string CategoryName
			{
				get
				{
					return (_categoryname);
				}
			}

			public System.Guid TemplateID
			{
				get
				{
					return _templateID;
				}
			}

			private string _categoryname = "<unknown>";
		}

		private class ButtonToTemplate
		{
			public ButtonToTemplate(OutlookBarCategoryItem button, IElementTemplate template)
			{
				_button = button;
				_template = template;
			}

			public OutlookBarCategoryItem Button
			{
				get
				{
					return (_button);
				}
			}

			public IElementTemplate Template
			{
				get
				{
					return (_template);
				}
			}

			private OutlookBarCategoryItem _button;

			private IElementTemplate _template;
		}


		public System.Windows.Forms.ImageList ImageList
		{
			set
			{
				_imageList = value;
			}
			get
			{
				return (_imageList);
			}

		}
	}
}
