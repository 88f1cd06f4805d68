/*
 * Registers the editor descriptor types for six EmailerComponent properties in the shared
 * EditorsProvider singleton.
 */
using Sydefen.Editors;
using Sydefen.Editors.EmailAccount;
using Sydefen.Editors.EMailer;

namespace Sydefen.ComponentProvider.Descriptions.Emailer
{
    public class EmailerComponentPropertyEditorInfos
    {

        #region Public Methods

        /// <summary>
        /// Here the editor for some properties are bind to a property name
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            // Each key joins the owner EmailerComponent and a property name with a dot, matching
            // the first two arguments of the AddPropertyDescription calls in
            // EmailerComponentPropertyDescriptions. The descriptor is passed as a Type, and
            // renaming a property requires changing both strings.
            EditorsProvider.Singleton.RegisterEditorDescriptor("EmailerComponent.FilterTokens", typeof(EMailerChannelsEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("EmailerComponent.EmailAccountSettings", typeof(EmailAccountEditorDescription));
            EditorsProvider.Singleton.RegisterEditorDescriptor("EmailerComponent.SendTrigger", typeof(EMailerSendTriggerEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("EmailerComponent.ReceivedMailOutputType", typeof(EMailerOutputFormatEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("EmailerComponent.SmtpTimeout", typeof(EditorDescriptorUIntRangeTimeout));
            EditorsProvider.Singleton.RegisterEditorDescriptor("EmailerComponent.MailEncoding", typeof(EditorDescriptorEncoding));
        }

        #endregion Public Methods
    }
}
