/*
 * Receives the yes or no choice from a two-button alert.
 */
using UnityEngine;

public interface IAlertYesNo
{
	void OnClickYes();

	void OnClickNo();
}
