/*
 * Describes the e-mailer component for the property grid. InitPropertyDescriptions runs the base
 * setup, then adds one entry per e-mailer property, each with a name and description looked up in
 * PDRes under an Emailer-prefixed key. It finishes with SortProperties, which lists the
 * configurable entries in the Settings category. Every entry is owned by EmailerComponent, and
 * several property names double as editor keys in EmailerComponentPropertyEditorInfos, such as
 * FilterTokens and EmailAccountSettings. Resource keys and property names are separate strings and
 * do not always read alike, as DefToAddresses against DefaultToAddresses shows.
 */
using Sydefen.ComponentProvider.Descriptions.Emailer;
using Sydefen.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.EmailAccount;
using Sydefen.Editors.EMailer;
using Sydefen.Resources.PropertyGroup;
using System;


namespace Sydefen.ComponentProvider.Descriptions.EmailerComponent
{
    /// <summary>
    /// Description of a component type
    /// </summary>
    public class EmailerComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        #region Public Methods

        /// <summary>
        /// Runs the base setup, then adds 41 descriptions, then calls SortProperties. A second call
        /// would hand every one of them to AddPropertyDescription again.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Base entries are registered before any e-mailer entry.
            base.InitPropertyDescriptions();

            // FilterTokens is the only entry with 1032 as the fifth argument, and
            // EmailAccountSettings is the only one with 256. Many others pass 0, while the Mail,
            // account and progress entries leave the argument out. Keep each value with its
            // property when moving an entry.
            AddPropertyDescription("EmailerComponent",
                "FilterTokens",
                PDRes.GetPropertyName("Emailer.FilterTokens"),
                PDRes.GetPropertyDescription("Emailer.FilterTokens"),
                1032);

            // The property name AddFullPathToRecivedAttachments appears verbatim here, in its
            // resource key, and in SortProperties. A rename has to touch all three.
            AddPropertyDescription("EmailerComponent",
                "AddFullPathToRecivedAttachments",
                PDRes.GetPropertyName("Emailer.AddFullPathToRecivedAttachments"),
                PDRes.GetPropertyDescription("Emailer.AddFullPathToRecivedAttachments"),
                0);

            // Activate is described third but is the last Settings entry handed to AddToSortOrder.
            // The sort calls, not these descriptions, set that sequence.
            AddPropertyDescription("EmailerComponent",
                "Activate",
                PDRes.GetPropertyName("Emailer.Activate"),
                PDRes.GetPropertyDescription("Emailer.Activate"),
                0);

            // The property EmailAccountSettings takes its text from the resource key
            // Emailer.EmailAccountData. The same property name is bound to
            // EmailAccountEditorDescription in EmailerComponentPropertyEditorInfos.
            AddPropertyDescription("EmailerComponent",
                "EmailAccountSettings",
                PDRes.GetPropertyName("Emailer.EmailAccountData"),
                PDRes.GetPropertyDescription("Emailer.EmailAccountData"),
                256);

            // SendTrigger, SmtpTimeout and ReceivedMailOutputType each also have an editor
            // registered under the matching EmailerComponent key.
            AddPropertyDescription("EmailerComponent",
                "SendTrigger",
                PDRes.GetPropertyName("Emailer.SendTrigger"),
                PDRes.GetPropertyDescription("Emailer.SendTrigger"),
                0 );

            AddPropertyDescription("EmailerComponent",
                "SmtpTimeout",
                PDRes.GetPropertyName("Emailer.SmtpTimeout"),
                PDRes.GetPropertyDescription("Emailer.SmtpTimeout"),
                0 );

            AddPropertyDescription("EmailerComponent",
                "ReceivedMailOutputType",
                PDRes.GetPropertyName("Emailer.ReceivedMailOutputType"),
                PDRes.GetPropertyDescription("Emailer.ReceivedMailOutputType"),
                0 );

            // The Default properties read their text from Def-prefixed keys such as
            // Emailer.DefToAddresses, so each resource key is not the property name.
            AddPropertyDescription("EmailerComponent",
                "DefaultToAddresses",
                PDRes.GetPropertyName("Emailer.DefToAddresses"),
                PDRes.GetPropertyDescription("Emailer.DefToAddresses"),
                0);

            AddPropertyDescription("EmailerComponent",
                "DefaultCcAddresses",
                PDRes.GetPropertyName("Emailer.DefCcAddresses"),
                PDRes.GetPropertyDescription("Emailer.DefCcAddresses"),
                0);

            AddPropertyDescription("EmailerComponent",
                "DefaultBccAddresses",
                PDRes.GetPropertyName("Emailer.DefBccAddresses"),
                PDRes.GetPropertyDescription("Emailer.DefBccAddresses"),
                0);

            AddPropertyDescription("EmailerComponent",
                "DefaultSubject",
                PDRes.GetPropertyName("Emailer.DefSubject"),
                PDRes.GetPropertyDescription("Emailer.DefSubject"),
                0);

            AddPropertyDescription("EmailerComponent",
                "DefaultBody",
                PDRes.GetPropertyName("Emailer.DefBody"),
                PDRes.GetPropertyDescription("Emailer.DefBody"),
                0);

            AddPropertyDescription("EmailerComponent",
                "DefaultSignature",
                PDRes.GetPropertyName("Emailer.DefSignature"),
                PDRes.GetPropertyDescription("Emailer.DefSignature"),
                0);

            AddPropertyDescription("EmailerComponent",
                "DefaultAttachments",
                PDRes.GetPropertyName("Emailer.DefAttachments"),
                PDRes.GetPropertyDescription("Emailer.DefAttachments"),
                0);

            // FilterToken, singular, is a separate property from FilterTokens above. It has its
            // own resource key and its own Settings entry.
            AddPropertyDescription("EmailerComponent",
                "FilterToken",
                PDRes.GetPropertyName("Emailer.FilterToken"),
                PDRes.GetPropertyDescription("Emailer.FilterToken"),
                0);

            // MailEncoding reads its text from Emailer.Encoding and is bound to
            // EditorDescriptorEncoding in EmailerComponentPropertyEditorInfos.
            AddPropertyDescription("EmailerComponent",
                "MailEncoding",
                PDRes.GetPropertyName("Emailer.Encoding"),
                PDRes.GetPropertyDescription("Emailer.Encoding"),
                0);

            AddPropertyDescription("EmailerComponent",
                "DeleteAttachmentAfterSend",
                PDRes.GetPropertyName("Emailer.DeleteAttachmentAfterSend"),
                PDRes.GetPropertyDescription("Emailer.DeleteAttachmentAfterSend"),
                0);
            // From here the Mail entries omit the fifth argument. Neither they nor any later entry
            // gets an AddToSortOrder call in SortProperties.
            AddPropertyDescription("EmailerComponent",
                "MailToAddress",
                PDRes.GetPropertyName("Emailer.MailToAddress"),
                PDRes.GetPropertyDescription("Emailer.MailToAddress"));

            AddPropertyDescription("EmailerComponent",
                "MailCCAddress",
                PDRes.GetPropertyName("Emailer.MailCCAddress"),
                PDRes.GetPropertyDescription("Emailer.MailCCAddress"));

            AddPropertyDescription("EmailerComponent",
                "MailBCCAddress",
                PDRes.GetPropertyName("Emailer.MailBCCAddress"),
                PDRes.GetPropertyDescription("Emailer.MailBCCAddress"));

            AddPropertyDescription("EmailerComponent",
                "MailSubject",
                PDRes.GetPropertyName("Emailer.MailSubject"),
                PDRes.GetPropertyDescription("Emailer.MailSubject"));

            AddPropertyDescription("EmailerComponent",
                "MailAttachments",
                PDRes.GetPropertyName("Emailer.MailAttachments"),
                PDRes.GetPropertyDescription("Emailer.MailAttachments"));

            AddPropertyDescription("EmailerComponent",
                "MailBody",
                PDRes.GetPropertyName("Emailer.MailBody"),
                PDRes.GetPropertyDescription("Emailer.MailBody"));

            AddPropertyDescription("EmailerComponent",
                "MailValue",
                PDRes.GetPropertyName("Emailer.MailValue"),
                PDRes.GetPropertyDescription("Emailer.MailValue"));

            AddPropertyDescription("EmailerComponent",
                "MailSignature",
                PDRes.GetPropertyName("Emailer.MailSignature"),
                PDRes.GetPropertyDescription("Emailer.MailSignature"));

            // SendMail, CheckMail and MailAvailable pass 0 as the fifth argument again.
            AddPropertyDescription("EmailerComponent",
                "SendMail",
                PDRes.GetPropertyName("Emailer.SendMail"),
                PDRes.GetPropertyDescription("Emailer.SendMail"),
                0);

            AddPropertyDescription("EmailerComponent",
                "CheckMail",
                PDRes.GetPropertyName("Emailer.CheckMail"),
                PDRes.GetPropertyDescription("Emailer.CheckMail"),
                0);

            AddPropertyDescription("EmailerComponent",
                "MailAvailable",
                PDRes.GetPropertyName("Emailer.MailAvailable"),
                PDRes.GetPropertyDescription("Emailer.MailAvailable"),
                0);

            // These three property names contain spaces, unlike every other name in the class.
            // They reach AddPropertyDescription exactly as written, so a lookup by name would need
            // the spaced form.
            AddPropertyDescription("EmailerComponent",
                "Mailer Debug",
                PDRes.GetPropertyName("Emailer.DebugOutput"),
                PDRes.GetPropertyDescription("Emailer.DebugOutput"),
                0);

            AddPropertyDescription("EmailerComponent",
                "Mailer Clear Debug",
                PDRes.GetPropertyName("Emailer.ClearDebug"),
                PDRes.GetPropertyDescription("Emailer.ClearDebug"),
                0);

            AddPropertyDescription("EmailerComponent",
                "Mailer Debug Show all",
                PDRes.GetPropertyName("Emailer.DebugShowAll"),
                PDRes.GetPropertyDescription("Emailer.DebugShowAll"),
                0);

            // SPOutAttachmentFileName and SPInOutDriverOnOff pass 0, like the SP entries of the
            // door phone description.
            AddPropertyDescription("EmailerComponent",
                "SPOutAttachmentFileName",
                PDRes.GetPropertyName("Emailer.SPOutAttachmentFileName"),
                PDRes.GetPropertyDescription("Emailer.SPOutAttachmentFileName"),
                0);

            AddPropertyDescription("EmailerComponent",
                "SPInOutDriverOnOff",
                PDRes.GetPropertyName("Emailer.SPInOutDriverOnOff"),
                PDRes.GetPropertyDescription("Emailer.SPInOutDriverOnOff"),
                0);

           // The four account entries and the four progress entries after them leave out the fifth
           // argument, like the Mail entries.
           AddPropertyDescription("EmailerComponent",
                "SmtpAccountName",
                PDRes.GetPropertyName("Emailer.SmtpAccountName"),
                PDRes.GetPropertyDescription("Emailer.SmtpAccountName"));

            AddPropertyDescription("EmailerComponent",
                "SmtpAccountPwd",
                PDRes.GetPropertyName("Emailer.SmtpAccountPwd"),
                PDRes.GetPropertyDescription("Emailer.SmtpAccountPwd"));

            AddPropertyDescription("EmailerComponent",
                "Pop3AccountUser",
                PDRes.GetPropertyName("Emailer.Pop3AccountUser"),
                PDRes.GetPropertyDescription("Emailer.Pop3AccountUser"));

            AddPropertyDescription("EmailerComponent",
                "Pop3AccountPwd",
                PDRes.GetPropertyName("Emailer.Pop3AccountPwd"),
                PDRes.GetPropertyDescription("Emailer.Pop3AccountPwd"));

              AddPropertyDescription("EmailerComponent",
                "TotalMessageCountInMailbox",
                PDRes.GetPropertyName("Emailer.TotalMessageCountInMailbox"),
                PDRes.GetPropertyDescription("Emailer.TotalMessageCountInMailbox"));

            AddPropertyDescription("EmailerComponent",
                "CurrentMailNumber",
                PDRes.GetPropertyName("Emailer.CurrentMailNumber"),
                PDRes.GetPropertyDescription("Emailer.CurrentMailNumber"));

              AddPropertyDescription("EmailerComponent",
                "Progress",
                PDRes.GetPropertyName("Emailer.Progress"),
                PDRes.GetPropertyDescription("Emailer.Progress"));

            AddPropertyDescription("EmailerComponent",
                "InProgress",
                PDRes.GetPropertyName("Emailer.InProgress"),
                PDRes.GetPropertyDescription("Emailer.InProgress"));

            // Sorting is registered only after every description has been added.
            SortProperties();
        }
        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// AddBasicProperties comes first, then every Settings entry in the order listed. Only 17
        /// of the described properties appear here. SmtpTimeout is described after SendTrigger but
        /// listed before it.
        /// </summary>
        private void SortProperties()
        {
            AddBasicProperties();

            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "FilterTokens");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AddFullPathToRecivedAttachments");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "EmailAccountSettings");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SmtpTimeout");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SendTrigger");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ReceivedMailOutputType");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DefaultToAddresses");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DefaultCcAddresses");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DefaultBccAddresses");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DefaultSubject");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DefaultBody");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DefaultSignature");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DefaultAttachments");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DeleteAttachmentAfterSend");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "FilterToken");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MailEncoding");
            // Activate is appended last, after MailEncoding.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Activate");
        }

        #endregion Private Methods
    }
}
