/*
 * Registers itself with the WeatherMaster on "MasterCube" and, when given a weather index, swaps
 * its renderer's material. An index past the end of the array falls back to material 0.
 */
using UnityEngine;

[System.Serializable]
public class WeatherController : MonoBehaviour
{
    public Material[] itsMaterial;
    public static WeatherMaster itsHost;
    private int itsWeatherIndex;
    public WeatherController()
    {
        itsMaterial = new Material[2];
    }
    public virtual void Start()
    {
        if (!itsHost)
            itsHost = (WeatherMaster)GameObject.Find("MasterCube").GetComponent(typeof(WeatherMaster));
        itsWeatherIndex = 0;
        itsHost.RegistController(this);
    }
    public virtual void ChangeWeather(int theValue)
    {
        // The stored index starts at 0 without assigning a material, so a request for 0 leaves the
        // renderer's current material unchanged.
        if (theValue != itsWeatherIndex)
        {
            itsWeatherIndex = theValue >= itsMaterial.Length ? 0 : theValue;
            renderer.material = itsMaterial[itsWeatherIndex];
        }
    }
}
