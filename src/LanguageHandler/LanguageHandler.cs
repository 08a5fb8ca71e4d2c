/*
 * Holds a LanguageFunction callback slot, null until a component assigns one.
 */
using UnityEngine;

public class LanguageHandler : MonoBehaviour 
{
	public LanguageFunction LanguageChanged = null;
}
