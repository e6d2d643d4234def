// Plain stand-in for the game's ad service (ads are not rebuilt here): it prints which ad would show.
using UnityEngine;

public class AdInitializer : MonoBehaviour
{
	public virtual void ShowGameCompleteScreenAddNonStatic ( ) => Debug.Log("Ad: game complete screen");
	public virtual void ShowGameFaillScreenAddNonStatic ( ) => Debug.Log("Ad: game fail screen");
	public virtual void ShowBackToMainMenuScreenAddNonStatic ( ) => Debug.Log("Ad: back to main menu screen");
}
