using System;
using System.Linq;
using System.Windows.Forms;
using NUnit.Framework;
using LorviTor;
using Definitions;
using RenlaNor;

namespace SELDATRO.Tests
{
    /// <summary>
    /// The simulator dialog as the layout editor opens it: the step the user enters and the button that
    /// calculates the next step.
    /// </summary>
    [TestFixture]
    public class SimulatorTests
    {
        private static T Find<T>(Control parent, string sName) where T : Control
        {
            return (T)parent.Controls.Find(sName, true).Single();
        }

        [Test]
        public void StepBeyondTheIntRange_IsRefusedWithAMessage()
        {
            LayoutBuilder builder = new LayoutBuilder();
            IElement input = builder.Add(TemplateDefinitions.TemplateIdInput, 40, 40);
            IElement output = builder.Add(TemplateDefinitions.TemplateIdOutput, 300, 40);
            builder.Link(input, "Out", output, "In");

            using (SimulatorForm form = new SimulatorForm(builder.Graphic, false))
            {
                form.Show();
                Application.DoEvents();
                // The field takes any positive number.
                Find<NumericUpDown>(form, "numericUpDownNextStep").Value = 3000000000m;

                bool messageShown = false;
                Timer answer = new Timer { Interval = 50 };
                answer.Tick += (s, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f != form);
                    if (box != null)
                    {
                        answer.Stop();
                        messageShown = true;
                        box.Close();
                    }
                };
                answer.Start();
                try
                {
                    Find<Button>(form, "buttonCalculateNextStep").PerformClick();
                }
                finally
                {
                    answer.Dispose();
                }

                Assert.IsTrue(messageShown);
            }
        }
    }
}
