/*
 * Inspector attribute that stores the event names passed to it and exposes them through
 * EventNames.
 */
using UnityEngine;

public class ModuleEventAttribute : PropertyAttribute
{
	private string[] eventNames;

	public ModuleEventAttribute(params string[] eventNames)
	{
		this.eventNames = eventNames;
	}

	public string[] EventNames
	{
		get{return eventNames;}
	}
}
