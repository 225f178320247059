/*
 * Lists the email templates as a map from each template's enum name to its description, covering
 * two templates.
 */
namespace Elnetro.WorkTracker.Bll.Emailing
{
    using System.Collections.Generic;
    using Elnetro.WorkTracker.Common.Helpers;

    public static class TemplateManager
    {
        /// <summary>
        /// A new dictionary is built on each call, so callers can change it without affecting
        /// others.
        /// </summary>
        public static Dictionary<string, string> GetAllEmailTemplates()
        {
            return new Dictionary<string, string>()
            {
                {
                    TemplateNamesAndSubjects.UserTemplate.ToString(),
                    EnumHelper.GetDescription(TemplateNamesAndSubjects.UserTemplate)
                },
                {
                    TemplateNamesAndSubjects.ResponsibleTemplate.ToString(),
                    EnumHelper.GetDescription(TemplateNamesAndSubjects.ResponsibleTemplate)
                }
            };
        }
    }
}
