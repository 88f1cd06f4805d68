namespace Sydefen.Editors.EMailer
{}
