using System.Collections.Generic;

namespace Elnetro.WorkTracker.Bll.Emailing
{
    /// <summary>
    /// Interface to implement the sending of email notifications
    /// </summary>
    public interface IMailNotification
    {
        /// <summary>
        /// This method sends an email
        /// </summary>
        void SendEmail(List<Mail> emails);
    }

    /// <summary>
    /// Distinguishes the ordinary recipient from the responsible person, matching the two templates
    /// below.
    /// </summary>
    public enum TypeUser
    {
        Default,
        Responsible
    }

    /// <summary>
    /// Key words perform well in this emails
    /// </summary>
    public enum ReminderEmailKey
    {
        /// <summary>
        /// Identify the user target that object are send to
        /// </summary>
        [System.ComponentModel.Description("[USUARIO]")] Usuario,

        /// <summary>
        /// Identify the element of the notification, this element can be vacations, transactions or licenses
        /// </summary>
        [System.ComponentModel.Description("[ELEMENTO]")]
        Elemento
    }

    /// <summary>
    /// Each Description text serves as both template name and email subject.
    /// </summary>
    public enum TemplateNamesAndSubjects
    {
        /// <summary>
        /// User vacation template
        /// </summary>
        [System.ComponentModel.Description("[Aviso usuario solicitud de vacaciones creada correctamente]")]
        UserTemplate,

        /// <summary>
        /// Responsible template
        /// </summary>
        [System.ComponentModel.Description("[Aviso responsable de nueva solicitud generada]")]
        ResponsibleTemplate
    }
}
