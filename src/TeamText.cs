/*
 * Each time it is enabled, sets the SpriteText on the same object to the team name between
 * AddTextBefore and AddTextAfter, treating null parts as empty. It needs
 * TeamCentralControl.Instance.
 */
using UnityEngine;
public class TeamText : MonoBehaviour
{
	public string AddTextBefore;
	public string AddTextAfter;
	private SpriteText mTeamText;
	private void OnEnable()
	{
		if (this.mTeamText == null)
		{
			this.mTeamText = base.GetComponent<SpriteText>();
		}
		if (this.AddTextBefore == null)
		{
			this.AddTextBefore = string.Empty;
		}
		if (this.AddTextAfter == null)
		{
			this.AddTextAfter = string.Empty;
		}
		// Set only on enable, so a team change shows up the next time the object is enabled.
		this.mTeamText.Text = this.AddTextBefore + TeamCentralControl.TeamName + this.AddTextAfter;
	}
}
