/*
 * Values for drawing a report page footer: current page, total pages and culture, all set once in
 * the constructor and read-only from outside.
 */
using System;
using System.Globalization;

namespace Norlebex.PhonemeTest.ApplicationServices.Reporting.Models
{
    public class FooterTemplateModel : IFooterTemplateModel
    {
        #region Properties
        public CultureInfo Language
        {
            get;
            private set;
        }

        public int CurrentPage
        {
            get;
            private set;
        }

        public int TotalPages
        {
            get;
            private set;
        }

        /// <summary>
        /// Read fresh on every access, so it gives the local time when the template reads it, not
        /// when the model was built, and two reads can differ.
        /// </summary>
        public DateTime Date
        {
            get
            {
                return DateTime.Now;
            }
        }
        #endregion

        #region Init
        public FooterTemplateModel(int currentPage, int totalPages, CultureInfo language)
        {
            Language = language;
            CurrentPage = currentPage;
            TotalPages = totalPages;
        }
        #endregion
    }
}
