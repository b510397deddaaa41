/*
 * Returns the given default for any scheme, so apps report absent unless the caller passes true.
 */
using UnityEngine;

public class IosAppChecker : MonoBehaviour {    

    public static bool IsAppExist(string theAppSCheme, bool defaultValue = false)
    {
	
       return defaultValue;      
    }    
}
