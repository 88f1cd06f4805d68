/*
 * Maps a building-block template id to the toolbar bitmap stored under a fixed resource name, so
 * callers can show an icon for each template. Every lookup goes through one static ResourceManager
 * shared by all calls. The class keeps no other state and its constructor does nothing, so all
 * work happens through the static method. If an id matches no branch, or its resource name is
 * absent, the result is null and callers must handle that.
 */
using System;
using System.Drawing;
using System.Resources;
using Definitions;

using System.Runtime.InteropServices;
namespace RenlaNor
{
	/// <summary>
	/// Class holding all the images for the toolbar
	/// </summary>
	public class ToolbarImages
	{
		/// <summary>
		/// Bound to this type, so it reads the resources embedded under RenlaNor.ToolbarImages in
		/// this assembly. It is created once when the class is first used and reused by every
		/// lookup.
		/// </summary>
		static private ResourceManager s_resources = new ResourceManager(typeof(ToolbarImages));

        public ToolbarImages()
		{
		}

		/// <summary>
		/// Compares the id against each template constant in turn and returns the bitmap of the
		/// first match, with Guid comparison done by value. For example, TemplateIdPidController
		/// reads the entry named PIDImage. GetObject yields null for an unknown name and the cast
		/// keeps that null, while an entry that is not a Bitmap throws InvalidCastException.
		/// </summary>
		static public Bitmap GetImageForTemplate(Guid templateId)
		{
			if (templateId == TemplateDefinitions.TemplateIdAnd2Input)
			{
				return (Bitmap)s_resources.GetObject("AndImage");
            }
            else if (templateId == TemplateDefinitions.TemplateIdOr2Input)
            {
                return (Bitmap)s_resources.GetObject("OrImage"); ;
            }
            else if (templateId == TemplateDefinitions.TemplateIdComparator)
            {
                return (Bitmap)s_resources.GetObject("ComparatorImage");
            }
            else if (templateId == TemplateDefinitions.TemplateIdConverter)
            {
                return (Bitmap)s_resources.GetObject("ConverterImage");
            }
            else if (templateId == TemplateDefinitions.TemplateIdDelay)
            {
                return (Bitmap)s_resources.GetObject("DelayImage");
            }
            else if (templateId == TemplateDefinitions.TemplateIdTimer)
            {
                return (Bitmap)s_resources.GetObject("TimerImage");
            }
            else if (templateId == TemplateDefinitions.TemplateIdFilter)
            {
                return (Bitmap)s_resources.GetObject("FilterImage");
            }
            else if (templateId == TemplateDefinitions.TemplateIdGate)
            {
                return (Bitmap)s_resources.GetObject("GateImage");
            }
            else if (templateId == TemplateDefinitions.TemplateIdInput)
            {
                return (Bitmap)s_resources.GetObject("InputImage");
            }
            else if (templateId == TemplateDefinitions.TemplateIdOutput)
            {
                return (Bitmap)s_resources.GetObject("OutputImage");
            }
            else if (templateId == TemplateDefinitions.TemplateIdArithmeticOperation)
            {
                return (Bitmap)s_resources.GetObject("MathImage");
            }
            else if (templateId == TemplateDefinitions.TemplateIdXor2Input)
            {
                return (Bitmap)s_resources.GetObject("XorImage"); ;
            }
            else if (templateId == TemplateDefinitions.TemplateIdActivator)
            {
                return (Bitmap)s_resources.GetObject("ActivatorImage");
            }
            else if (templateId == TemplateDefinitions.TemplateIdInverter)
            {
                return (Bitmap)s_resources.GetObject("InverterImage");
            }
            else if (templateId == TemplateDefinitions.TemplateIdSwitch)
            {
                return (Bitmap)s_resources.GetObject("SwitchImage");
            }
            else if (templateId == TemplateDefinitions.TemplateIdText)
            {
                return (Bitmap)s_resources.GetObject("TextElementImage");
            }
            else if (templateId == TemplateDefinitions.TemplateIdMinMaxFinder)
            {
                return (Bitmap)s_resources.GetObject("MinMaxFinderImage");
            }
            else if (templateId == TemplateDefinitions.TemplateIdCounter)
            {
                return (Bitmap)s_resources.GetObject("CounterImage");
            }
            else if (templateId == TemplateDefinitions.TemplateIdRsFlipFlop)
            {
                return (Bitmap)s_resources.GetObject("RsFlipFlopImage");
            }
            else if (templateId == TemplateDefinitions.TemplateIdPidController)
            {
                return (Bitmap)s_resources.GetObject("PIDImage"); ;
            }
            else if (templateId == TemplateDefinitions.TemplateIdOscillator)
            {
                return (Bitmap)s_resources.GetObject("OSZIImage");
            }
            // Reached for any id that no branch above names, so callers get no image rather than
            // an exception.
            return null;
        }
    }
}
