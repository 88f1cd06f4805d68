namespace Sydefen.Definitions.LightwareMx2
{
    /// <summary>
    /// Names of the shared properties of the Lightware matrix switcher component. A name is a
    /// path of parts separated by '\'; the parts in angle brackets are replaced by their
    /// translations when the editor shows the name (LightwareMx2Component.GetAdditionalInfo).
    /// </summary>
    public static class HelperFunctions
    {
        /// <summary>
        /// A command on an output: other = -1 is the datapoint whose value gives the input to
        /// route, a number routes that input, null with a part name (e.g. "&lt;Mute&gt;") is
        /// that command of the output. queued: the routing waits for the "Trigger" datapoint.
        /// </summary>
        public static string GetOutputCentricSpName(int output, int? input, string part, bool queued)
        {
            return Build("<Outputs>", "<Output> ", output, "<SelectInput>", "<Input> ", input, part, queued);
        }

        /// <summary>
        /// The state of an output, named like its command (GetOutputCentricSpName).
        /// </summary>
        public static string GetOutputCentricStateSpName(int output, int? input, string part, bool queued)
        {
            return Build("<Outputs>", "<OutputState> ", output, "<SelectInput>", "<Input> ", input, part, queued);
        }

        /// <summary>
        /// A command of an input: other = -1 is the datapoint whose value gives the output to
        /// route the input to, a number routes to that output, null with a part name (e.g.
        /// "&lt;SelectAllOutputs&gt;") routes to all outputs. queued: the routing waits for the
        /// "Trigger" datapoint.
        /// </summary>
        public static string GetInputCentricSpName(int input, int? output, string part, bool queued)
        {
            return Build("<Inputs>", "<Input> ", input, "<SelectOutput>", "<Output> ", output, part, queued);
        }

        /// <summary>
        /// The state of an input, named like its command (GetInputCentricSpName).
        /// </summary>
        public static string GetInputCentricStateSpName(int input, int? output, string part, bool queued)
        {
            return Build("<Inputs>", "<InputState> ", input, "<SelectOutput>", "<Output> ", output, part, queued);
        }

        private static string Build(string group, string ownPart, int own, string selectPart, string otherPart, int? other, string part, bool queued)
        {
            string name = group + "\\" + ownPart + own + "\\";
            if (other == null)
            {
                name += part;
            }
            else if (other.Value == -1)
            {
                name += selectPart;
            }
            else
            {
                name += otherPart + other.Value;
            }
            return queued ? name + " <Triggered>" : name;
        }
    }
}
