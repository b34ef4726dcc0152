/*
 * Signs the player into Google Play Games and switches the lobby's ranking button between its
 * signed-in and signed-out looks. Start activates the platform and tries sign-in only if an
 * earlier success was saved in PlayerPrefs. ShowRankTable reports credits and gems to two
 * leaderboards before opening the leaderboard UI.
 */
using Ricimi;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SceneManagement;

public class SocialControllerScript : MonoBehaviour
{
	public SpriteSwapper RankingSpriteSwapper;
	public Animator RankButtonAnimator;
	public GameObject GoogleConnectButton;
	public CreditsControllerScript CreditsController;

	private bool mWaitingForAuth = false;	

    private void Start()
    {
		int LogedToGoogle = PlayerPrefs.GetInt("LogedToGoogle");
		
		PlayGamesPlatform.DebugLogEnabled = false;
        PlayGamesPlatform.Activate();

		if (LogedToGoogle == 1)
		{
			LoggingToGoogle();
		}
		else
		{
			SetLogedToGoogle(false);
		}
    }

    public void LoggingToGoogle()
    {
		// Blocks a second sign-in request while one is still pending; the callback clears the
		// flag.
		if (mWaitingForAuth) 
		{
            return;
        }

        if (Social.localUser.authenticated)
        {
            SetLogedToGoogle(true);
        }
        else
        {
            mWaitingForAuth = true;

            // Authenticate and register a ProcessAuthentication callback
            // This call needs to be made before we can proceed to other calls in the Social API
            Social.localUser.Authenticate((bool success) => {
                if (success)
				{
					// Only a success saves the flag; a failure leaves the saved value unchanged.
					PlayerPrefs.SetInt("LogedToGoogle", 1);
                    SetLogedToGoogle(true);
                }
                else
                {
                    SetLogedToGoogle(false);
                }

                mWaitingForAuth = false;

            });
        }
    }

	public void SetLogedToGoogle(bool AValue)
	{	
		// Outside the lobby scene the UI fields are not touched, so calls made from other scenes
		// do nothing.
		if (SceneManager.GetActiveScene().name != "LobbyScene") return;

		if (AValue)
		{
			// m_swapped is set before SwapSprite so each state ends on its own sprite.
			RankingSpriteSwapper.m_swapped = false;
			RankingSpriteSwapper.SwapSprite();

			GoogleConnectButton.SetActive(false);				
			RankButtonAnimator.SetTrigger("Enabled");
		}
		else
		{
			RankingSpriteSwapper.m_swapped = true;
			RankingSpriteSwapper.SwapSprite();

			GoogleConnectButton.SetActive(true);			
			RankButtonAnimator.SetTrigger("Disabled");
		}
	}

  

    public void ShowRankTable()
    {
        // The reports are chained: gems are sent after the credits report finishes, and the UI
        // opens after the gems report finishes, whatever either result was.
        Social.ReportScore(CreditsController.GetCredits(), GPGSIds.leaderboard_world_of_credits, (bool successCredits) => {
            Social.ReportScore(CreditsController.GetDiamonds(), GPGSIds.leaderboard_world_of_gems, (bool successGems) => {
                GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI();
            });
        });
    }
}
