/*
 * Builds six-character codes made of two year digits and a zero-padded four-digit sequence, for
 * employees, customers, projects and organizational units. Each finds the highest existing code
 * with that year prefix and adds one. Employee and customer codes take the year from a passed
 * date, while project and unit codes use today's date. It also reads per-entity yearly records of
 * ErpCode. Nothing here is saved, so two callers that read before either stores a code get the
 * same value.
 */
using System;
using System.Linq;
using Elnetro.WorkTracker.Common.Extensions;
using Elnetro.WorkTracker.DAL;
using Elnetro.WorkTracker.Entities;

namespace Elnetro.WorkTracker.Bll.BO
{
    public class ErpCodeBll : GenericBaseBll<ErpCode>
    {
        public ErpCodeBll(IGenericUnitOfWork unitOfWork) : base(unitOfWork) { }

        /// <summary>
        /// Returns the largest Count among records matching the entity code and the date's year, or
        /// 0 when none match.
        /// </summary>
        public int GetCountByYear(string entityCode, DateTime empModelAdmissionDate)
        {
            var year = empModelAdmissionDate.Year;
            var result =  Repository.Get(x => x.EntityCode == entityCode && x.Year == year).ToList();
            if (!result.IsNotEmpty())
            {
                return 0;
            }

            return result.Max(x => x.Count);
        }

        /// <summary>
        /// Returns the first matching record in the repository's order, or null when there is none.
        /// </summary>
        public ErpCode GetERPCodeBy(string entityCode, DateTime empModelAdmissionDate)
        {
            var year = empModelAdmissionDate.Year;
            return Repository.Get(x => x.EntityCode == entityCode && x.Year == year).FirstOrDefault();
        }

        public string GetNextERPCode(DateTime empModelAdmissionDate)
        {
            int yearint = empModelAdmissionDate.Year;
            string year = yearint.ToString();

            // Takes the third and fourth characters of the year text, so 2024 gives "24".
            var yearlastTwoDigits = year.Substring(2,2);

            var ERPCodeMax = "";
            var employeeRepo = UnitOfWork.RepositoryFor<Employee>();

            // Ordering is by string, so the first row is the lexically highest code with this
            // prefix.
            if (employeeRepo.Query(c => c.ERPCode.StartsWith(yearlastTwoDigits)).Any())
            {
                ERPCodeMax = employeeRepo.Query(c => c.ERPCode.StartsWith(yearlastTwoDigits)).OrderByDescending(o => o.ERPCode).First().ERPCode;
            }

            // The last four characters are the sequence. For example, "240017" gives 17, then 18,
            // and the result is "240018". With no match the result is "240001".
            var ERPCodeNumberString = ERPCodeMax != "" ? ERPCodeMax.Substring(ERPCodeMax.Length - 4, 4) : "";
            var ERPCodeNumber = ERPCodeNumberString != "" ? Convert.ToInt32(ERPCodeNumberString) : 0;
            var ERPCodeNumberNewIncremented = (ERPCodeNumber + 1);

            // PadLeft only pads and never truncates, so 9999 + 1 gives "10000" and a
            // seven-character code.
            var ERPCodeToSetString = ERPCodeNumberNewIncremented.ToString().PadLeft(4, '0');

            return yearlastTwoDigits + ERPCodeToSetString;
        }

        public string GetNextERPCodeForCustomer(DateTime customerCreationDate)
        {
            int yearint = customerCreationDate.Year;
            string year = yearint.ToString();

            var yearlastTwoDigits = year.Substring(2, 2);

            var ERPCodeMax = "";
            var customerRepo = UnitOfWork.RepositoryFor<Customer>();


            // Same steps as the employee method, over customer codes.
            if (customerRepo.Query(c => c.ErpCode.StartsWith(yearlastTwoDigits)).Any())
            {
                ERPCodeMax = customerRepo.Query(c => c.ErpCode.StartsWith(yearlastTwoDigits))
                    .OrderByDescending(o => o.ErpCode).First().ErpCode;
            }

            var ERPCodeNumberString = ERPCodeMax != "" ? ERPCodeMax.Substring(ERPCodeMax.Length - 4, 4) : "";
            var ERPCodeNumber = ERPCodeNumberString != "" ? Convert.ToInt32(ERPCodeNumberString) : 0;
            var ERPCodeNumberNewIncremented = (ERPCodeNumber + 1);

            var ERPCodeToSetString = ERPCodeNumberNewIncremented.ToString().PadLeft(4, '0');

            return yearlastTwoDigits + ERPCodeToSetString;
        }
        /// <summary>
        /// Uses today's date, not a passed date, and numbers after the highest six-character code
        /// of the year, so a gap or deleted code repeats no existing value.
        /// </summary>
        public string GetNextCodeForProject()
        {
            var currentYear = DateTime.Today.Year.ToString();

            var ERPCodeDigitsUntilNow = 0;

            var yearDigits = currentYear.Substring(2, 2);

            var projectRepo = UnitOfWork.RepositoryFor<Project>();

            // Only six-character codes count, and Max on strings returns null when nothing
            // matches, which the emptiness check below handles.
            var lastCode = projectRepo
                .Query(f => f.ERPCode.StartsWith(yearDigits) && f.ERPCode.Length == 6).Max(f => f.ERPCode);
            // When the four characters are not numeric, TryParse leaves 0, so numbering restarts
            // at 0001.
            if (lastCode.IsNotEmpty())
                int.TryParse(lastCode.Substring(2, 4), out ERPCodeDigitsUntilNow);
            ERPCodeDigitsUntilNow++;

            var ERPCodeToSetString = ERPCodeDigitsUntilNow.ToString().PadLeft(4, '0');

            return yearDigits + ERPCodeToSetString;
        }
        public string GetNextERPCodeForOrginaztionalUnit()
        {
            var currentYear = DateTime.Today.Year.ToString();
            var yearDigits = currentYear.Substring(2, 2);

            var lastCode = 0;

            var maxCode = UnitOfWork.RepositoryFor<OrganizationalUnit>().Query()
                .Where(x => x.ErpCode.StartsWith(yearDigits) && x.ErpCode.Length == 6)
                .Max(x => x.ErpCode);
            
            if (maxCode.IsNotEmpty())
            {
                // Reads the last four characters, which for six-character codes are the same as
                // positions 2 to 5.
                int.TryParse(maxCode.Substring(maxCode.Length - 4, 4), out lastCode);
            }

            lastCode++;

            var ERPCodeToSetString = lastCode.ToString().PadLeft(4, '0');

            return yearDigits + ERPCodeToSetString;
        }
    }
}
