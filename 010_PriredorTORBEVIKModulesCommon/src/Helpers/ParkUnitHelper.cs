/*
 * Builds a park unit's display label as its title followed by its serial number in parentheses,
 * e.g. "T7 (4411)", or "N/A" when no unit is given.
 */
using Priredor.TORBEVIK.Modules.Common.Entities;
using Priredor.TORBEVIK.Modules.Common.Interfaces;

namespace Priredor.TORBEVIK.Modules.Common.Helpers
{
	public class ParkUnitHelper
	{	
		/// <summary>
		/// Title Serialnumber
		/// </summary>
		/// <param name="parkunit">ParkUnit</param>
		/// <returns></returns>		
		public static string TitleSerialNumber(ParkUnit parkunit)
		{
			if (parkunit != null)
			{
				return string.Format("{0} ({1})", parkunit.Title, parkunit.SerialNumber);
			}

			return "N/A";
		}
	}//class 
}//ns
