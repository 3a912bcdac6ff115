/*
 * Shows a rate-this-app prompt on mobile once a stored date has passed. The date is persisted in
 * PlayerPrefs as a tick count, and each button pushes it forward. Rating or mailing sets it to
 * DateTime.MaxValue, after which the prompt never appears again.
 */
using System;
using UnityEngine;

public class RateAppScript : MonoBehaviour
{

	public string url_android;
	public string url_ios;
	public string supportMailAddress;
	public GameObject panel_question;
	public GameObject panel_positive;
	public GameObject panel_negative;

	DateTime getRateDate()
	{
		var text = PlayerPrefs.GetString("rate_app_date");
		if (string.IsNullOrEmpty(text))
		{
			// On first run nothing is stored, so the prompt is scheduled seven days ahead and that
			// date is saved right away.
			var date = DateTime.Now.AddDays(7);
			setRateDate(date);
			return date;
		}
		return new DateTime(long.Parse(text));
	}

	void setRateDate(DateTime date)
	{
		PlayerPrefs.SetString("rate_app_date", date.Ticks.ToString());
		PlayerPrefs.Save();
	}

	public void Click_AskMeLater()
	{
		close();
		// Asking later postpones the prompt by 5 days, while "no thanks" postpones it by 21.
		setRateDate(DateTime.Now.AddDays(5));
	}

	public void Click_APositive()
	{
		panel_question.SetActive(false);
		panel_positive.SetActive(true);
	}

	public void Click_Negative()
	{
		panel_question.SetActive(false);
		panel_negative.SetActive(true);
	}

	public void Click_NoThanks()
	{
		close();
		setRateDate(DateTime.Now.AddDays(21));
	}

	public void Click_RateNow()
	{
		close();
		setRateDate(DateTime.MaxValue);

		if (Application.platform == RuntimePlatform.IPhonePlayer)
			Application.OpenURL(url_ios);
		else
			Application.OpenURL(url_android);
	}

	public void Click_WriteMail()
	{
		close();
		setRateDate(DateTime.MaxValue);

		Application.OpenURL("mailto:" + supportMailAddress + "?subject=lorretroBIM%20Review");
	}

	void close()
	{
		gameObject.SetActive(false);
	}

	public void ShowDialog()
	{
		panel_question.SetActive(true);
		panel_positive.SetActive(false);
		panel_negative.SetActive(false);
		gameObject.SetActive(true);
	}

	public void ShowIfRequired()
	{
		if (Application.isMobilePlatform)
		{
			var rateDate = getRateDate();
			var todayDate = DateTime.Now;
			// For example, a date saved on day 0 with the 7-day default makes this true only after
			// day 7.
			if (rateDate<todayDate)
			{
				ShowDialog();
			}
		}
	}

}
