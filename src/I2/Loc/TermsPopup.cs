namespace I2.Loc
{
	// This class is used to mark the selected Term in the Inspector, allowing to define a combobox with the terms
	public class TermsPopup : UnityEngine.PropertyAttribute
	{
	    /// <summary>
	    /// Takes no arguments; the attribute alone marks the field for the editor.
	    /// </summary>
	    public TermsPopup()
		{
		}
	}
}
