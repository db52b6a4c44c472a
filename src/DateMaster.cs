/*
 * Keeps a single instance alive across scene loads and reports how many days have passed since a
 * time saved in PlayerPrefs under "DateString". Start reads that saved time, defaulting to now on
 * first run. Quit and pause both write the current time back, so the gap counts from the last quit
 * or pause.
 */
using System;
using UnityEngine;

public class DateMaster : MonoBehaviour
{

    private DateTime currentDate;
    private DateTime oldDate;
    public static DateMaster instance;

    private void Awake()
    {
        // A second copy, for example from reloading the scene that holds this object, destroys
        // itself so the first keeps its dates.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start()
    {
        currentDate = System.DateTime.Now;
		// The time is stored as the string form of DateTime.ToBinary, so it is parsed to a long
		// and decoded with FromBinary.
		oldDate = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("DateString", System.DateTime.Now.ToBinary().ToString())));
    }

    public double returnDays()
    {
        double timeInDays = (currentDate - oldDate).TotalDays;
        // Truncates and then adds one: 0.4 days gives 1 and 2.7 days gives 3, so a first run, with
        // a gap near zero, counts as day 1.
        return (int)timeInDays + 1;
    }

    void OnApplicationQuit()
    {
        PlayerPrefs.SetString("DateString", System.DateTime.Now.ToBinary().ToString());
    
    }

	void OnApplicationPause(bool pauseStatus)
	{
		PlayerPrefs.SetString("DateString", System.DateTime.Now.ToBinary().ToString());
	}
}
