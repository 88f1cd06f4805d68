using System.Collections.Generic;
using System.Drawing;

namespace Sydefen.Editor.UI.Properties
{
	/// <summary>
	/// The images of the editor. The image files are not in the tree: each name gives a blank
	/// placeholder image.
	/// </summary>
	internal class Resources
	{
		private static readonly Dictionary<string, Bitmap> _Images = new Dictionary<string, Bitmap>();

		internal static Bitmap Add_32
		{
			get { return GetImage("Add_32"); }
		}

		internal static Bitmap Align_bottom_16
		{
			get { return GetImage("Align_bottom_16"); }
		}

		internal static Bitmap Align_center_horizontal_16
		{
			get { return GetImage("Align_center_horizontal_16"); }
		}

		internal static Bitmap Align_center_vertical_16
		{
			get { return GetImage("Align_center_vertical_16"); }
		}

		internal static Bitmap Align_grid_16
		{
			get { return GetImage("Align_grid_16"); }
		}

		internal static Bitmap Align_left_16
		{
			get { return GetImage("Align_left_16"); }
		}

		internal static Bitmap Align_matrix_16
		{
			get { return GetImage("Align_matrix_16"); }
		}

		internal static Bitmap Align_right_16
		{
			get { return GetImage("Align_right_16"); }
		}

		internal static Bitmap Align_top_16
		{
			get { return GetImage("Align_top_16"); }
		}

		internal static Bitmap Arrange_bottom_24
		{
			get { return GetImage("Arrange_bottom_24"); }
		}

		internal static Bitmap Arrange_horizontal_16
		{
			get { return GetImage("Arrange_horizontal_16"); }
		}

		internal static Bitmap Arrange_horizontal_decrease_16
		{
			get { return GetImage("Arrange_horizontal_decrease_16"); }
		}

		internal static Bitmap Arrange_horizontal_increase_16
		{
			get { return GetImage("Arrange_horizontal_increase_16"); }
		}

		internal static Bitmap Arrange_left_24
		{
			get { return GetImage("Arrange_left_24"); }
		}

		internal static Bitmap Arrange_right_24
		{
			get { return GetImage("Arrange_right_24"); }
		}

		internal static Bitmap Arrange_top_24
		{
			get { return GetImage("Arrange_top_24"); }
		}

		internal static Bitmap Arrange_vertical_16
		{
			get { return GetImage("Arrange_vertical_16"); }
		}

		internal static Bitmap Arrange_vertical_decrease_16
		{
			get { return GetImage("Arrange_vertical_decrease_16"); }
		}

		internal static Bitmap Arrange_vertical_increase_16
		{
			get { return GetImage("Arrange_vertical_increase_16"); }
		}

		internal static Bitmap Arrow_Redo_16
		{
			get { return GetImage("Arrow_Redo_16"); }
		}

		internal static Bitmap Arrow_Undo_16
		{
			get { return GetImage("Arrow_Undo_16"); }
		}

		internal static Bitmap Autosave_Off_48
		{
			get { return GetImage("Autosave_Off_48"); }
		}

		internal static Bitmap Autosave_On_48
		{
			get { return GetImage("Autosave_On_48"); }
		}

		internal static Bitmap Autosave_On_Gray_48
		{
			get { return GetImage("Autosave_On_Gray_48"); }
		}

		internal static Bitmap Channels_ChannelFolder
		{
			get { return GetImage("Channels_ChannelFolder"); }
		}

		internal static Bitmap Clipboard_copy_16
		{
			get { return GetImage("Clipboard_copy_16"); }
		}

		internal static Bitmap Clipboard_paste_32
		{
			get { return GetImage("Clipboard_paste_32"); }
		}

		internal static Bitmap Close_32
		{
			get { return GetImage("Close_32"); }
		}

		internal static Bitmap Components_Delete
		{
			get { return GetImage("Components_Delete"); }
		}

		internal static Bitmap Config_32
		{
			get { return GetImage("Config_32"); }
		}

		internal static Bitmap Config_Save_32
		{
			get { return GetImage("Config_Save_32"); }
		}

		internal static Bitmap Cut_16
		{
			get { return GetImage("Cut_16"); }
		}

		internal static Bitmap Disk_48
		{
			get { return GetImage("Disk_48"); }
		}

		internal static Bitmap ETS3_Import_32
		{
			get { return GetImage("ETS3_Import_32"); }
		}

		internal static Bitmap Exit_32
		{
			get { return GetImage("Exit_32"); }
		}

		internal static Bitmap Flip_horizontal_16
		{
			get { return GetImage("Flip_horizontal_16"); }
		}

		internal static Bitmap Flip_vertical_16
		{
			get { return GetImage("Flip_vertical_16"); }
		}

		internal static Bitmap Folder_Add_32
		{
			get { return GetImage("Folder_Add_32"); }
		}

		internal static Bitmap Folder_Close_32
		{
			get { return GetImage("Folder_Close_32"); }
		}

		internal static Bitmap Folder_Open_32
		{
			get { return GetImage("Folder_Open_32"); }
		}

		internal static Bitmap Frontend_Datei1
		{
			get { return GetImage("Frontend_Datei1"); }
		}

		internal static Bitmap Frontend_Datei_Neu
		{
			get { return GetImage("Frontend_Datei_Neu"); }
		}

		internal static Bitmap Info_32
		{
			get { return GetImage("Info_32"); }
		}

		internal static Bitmap Information_16
		{
			get { return GetImage("Information_16"); }
		}

		internal static Bitmap Licence_16
		{
			get { return GetImage("Licence_16"); }
		}

		internal static Bitmap LineIcon
		{
			get { return GetImage("LineIcon"); }
		}

		internal static Bitmap Load_from_Server_32
		{
			get { return GetImage("Load_from_Server_32"); }
		}

		internal static Bitmap Master_page1_Add_16
		{
			get { return GetImage("Master_page1_Add_16"); }
		}

		internal static Bitmap Master_page_Add_32
		{
			get { return GetImage("Master_page_Add_32"); }
		}

		internal static Bitmap New_32
		{
			get { return GetImage("New_32"); }
		}

		internal static Bitmap Ok_16
		{
			get { return GetImage("Ok_16"); }
		}

		internal static Bitmap Ok_48
		{
			get { return GetImage("Ok_48"); }
		}

		internal static Bitmap Own_Config_Reset_32
		{
			get { return GetImage("Own_Config_Reset_32"); }
		}

		internal static Bitmap Page_Add_16
		{
			get { return GetImage("Page_Add_16"); }
		}

		internal static Bitmap Page_Add_32
		{
			get { return GetImage("Page_Add_32"); }
		}

		internal static Bitmap Page_Delete_16
		{
			get { return GetImage("Page_Delete_16"); }
		}

		internal static Bitmap Page_Export_16
		{
			get { return GetImage("Page_Export_16"); }
		}

		internal static Bitmap Page_Import_16
		{
			get { return GetImage("Page_Import_16"); }
		}

		internal static Bitmap Pipette_Add_16
		{
			get { return GetImage("Pipette_Add_16"); }
		}

		internal static Bitmap Pos__back_16
		{
			get { return GetImage("Pos__back_16"); }
		}

		internal static Bitmap Pos__back_one_16
		{
			get { return GetImage("Pos__back_one_16"); }
		}

		internal static Bitmap Pos_front_16
		{
			get { return GetImage("Pos_front_16"); }
		}

		internal static Bitmap Pos_front_one_16
		{
			get { return GetImage("Pos_front_one_16"); }
		}

		internal static Bitmap Print_Preview_48
		{
			get { return GetImage("Print_Preview_48"); }
		}

		internal static Bitmap Printer_32
		{
			get { return GetImage("Printer_32"); }
		}

		internal static Bitmap Printer_481
		{
			get { return GetImage("Printer_481"); }
		}

		internal static Bitmap Project_Add_32
		{
			get { return GetImage("Project_Add_32"); }
		}

		internal static Bitmap Project_export_32
		{
			get { return GetImage("Project_export_32"); }
		}

		internal static Bitmap Project_folder_Restore_32
		{
			get { return GetImage("Project_folder_Restore_32"); }
		}

		internal static Bitmap Project_import_32
		{
			get { return GetImage("Project_import_32"); }
		}

		internal static Bitmap Question_32
		{
			get { return GetImage("Question_32"); }
		}

		internal static Bitmap Rotate_left_16
		{
			get { return GetImage("Rotate_left_16"); }
		}

		internal static Bitmap Rotate_right_16
		{
			get { return GetImage("Rotate_right_16"); }
		}

		internal static Bitmap Save_16
		{
			get { return GetImage("Save_16"); }
		}

		internal static Bitmap Save_32
		{
			get { return GetImage("Save_32"); }
		}

		internal static Bitmap Save_as_32
		{
			get { return GetImage("Save_as_32"); }
		}

		internal static Bitmap Save_to_Server_32
		{
			get { return GetImage("Save_to_Server_32"); }
		}

		internal static Bitmap Save_to_Server_321
		{
			get { return GetImage("Save_to_Server_321"); }
		}

		internal static Bitmap Select_all_16
		{
			get { return GetImage("Select_all_16"); }
		}

		internal static Bitmap Selection_Cancel_16
		{
			get { return GetImage("Selection_Cancel_16"); }
		}

		internal static Bitmap Server1_Down_48
		{
			get { return GetImage("Server1_Down_48"); }
		}

		internal static Bitmap Server1_Up_48
		{
			get { return GetImage("Server1_Up_48"); }
		}

		internal static Bitmap Show_Grid_16_h_p
		{
			get { return GetImage("Show_Grid_16_h_p"); }
		}

		internal static Bitmap Show_Grid_and_Points_16_h_p
		{
			get { return GetImage("Show_Grid_and_Points_16_h_p"); }
		}

		internal static Bitmap Simulation_client_Start_32
		{
			get { return GetImage("Simulation_client_Start_32"); }
		}

		internal static Bitmap Simulation_editor_Start_32
		{
			get { return GetImage("Simulation_editor_Start_32"); }
		}

		internal static Bitmap Style_designer_32
		{
			get { return GetImage("Style_designer_32"); }
		}

		internal static Bitmap Translator_32
		{
			get { return GetImage("Translator_32"); }
		}

		internal static Bitmap User_32
		{
			get { return GetImage("User_32"); }
		}

		internal static Bitmap Window_Colors_32
		{
			get { return GetImage("Window_Colors_32"); }
		}

		internal static Bitmap Window_Communication_32
		{
			get { return GetImage("Window_Communication_32"); }
		}

		internal static Bitmap Window_Components_32
		{
			get { return GetImage("Window_Components_32"); }
		}

		internal static Bitmap Window_Config_32
		{
			get { return GetImage("Window_Config_32"); }
		}

		internal static Bitmap Window_DataPointPlayer_32
		{
			get { return GetImage("Window_DataPointPlayer_32"); }
		}

		internal static Bitmap Window_Layer_32
		{
			get { return GetImage("Window_Layer_32"); }
		}

		internal static Bitmap Window_Library_32
		{
			get { return GetImage("Window_Library_32"); }
		}

		internal static Bitmap Window_Projects_32
		{
			get { return GetImage("Window_Projects_32"); }
		}

		internal static Bitmap Window_Translator_32
		{
			get { return GetImage("Window_Translator_32"); }
		}

		internal static Bitmap _3D_16
		{
			get { return GetImage("_3D_16"); }
		}

		internal static Bitmap anydesk
		{
			get { return GetImage("anydesk"); }
		}

		internal static Bitmap delete2_16x16
		{
			get { return GetImage("delete2_16x16"); }
		}

		internal static Bitmap document_plain_new
		{
			get { return GetImage("document_plain_new"); }
		}

		internal static Bitmap floppy_disk_edit
		{
			get { return GetImage("floppy_disk_edit"); }
		}

		internal static Bitmap folder_cubes_48
		{
			get { return GetImage("folder_cubes_48"); }
		}

		internal static Bitmap gear
		{
			get { return GetImage("gear"); }
		}

		internal static Bitmap help2
		{
			get { return GetImage("help2"); }
		}

		internal static Bitmap information1
		{
			get { return GetImage("information1"); }
		}

		internal static Bitmap lupe_trans
		{
			get { return GetImage("lupe_trans"); }
		}

		internal static Bitmap shape_ellipse
		{
			get { return GetImage("shape_ellipse"); }
		}

		internal static Bitmap shape_rectangle
		{
			get { return GetImage("shape_rectangle"); }
		}

		internal static Bitmap shape_triangle
		{
			get { return GetImage("shape_triangle"); }
		}

		internal static Bitmap user
		{
			get { return GetImage("user"); }
		}

		internal static Bitmap Flag_16
		{
			get { return GetImage("Flag_16"); }
		}

		internal static Bitmap Flag_48
		{
			get { return GetImage("Flag_48"); }
		}

		internal static Bitmap bFitToPage
		{
			get { return GetImage("bFitToPage"); }
		}

		internal static Bitmap bbLayoutHorizCenter
		{
			get { return GetImage("bbLayoutHorizCenter"); }
		}

		private static Bitmap GetImage(string sName)
		{
			Bitmap bmp;
			if (!_Images.TryGetValue(sName, out bmp))
			{
				bmp = new Bitmap(16, 16);
				_Images[sName] = bmp;
			}
			return bmp;
		}
	}
}
