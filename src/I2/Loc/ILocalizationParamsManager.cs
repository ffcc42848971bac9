using UnityEngine;

namespace I2.Loc
{
	public interface 	ILocalizationParamsManager
	{
		/// <summary>
		/// Callers must pass the parameter name in lower case.
		/// </summary>
		string GetParameterValue( string Param );  // Param is all lower case
	}
}
