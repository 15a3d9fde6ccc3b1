/*
 * Connects game code to Google Play Games leaderboards through Unity's Social API. Awake gathers
 * up to twenty inspector leaderboard IDs into an array, and Start configures and activates the
 * Play Games platform. RegistScore and OpenHighScore store a leaderboard index, a score and two
 * pending-action flags, then sign in. The sign-in and report-score callbacks read those flags to
 * chain the report, the clearing of the local score and the leaderboard screen. Any failed step
 * clears both flags, which drops the pending action.
 */
using UnityEngine;

using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GameServiceManager_ume : MonoBehaviour {

  /// <summary>
  /// Sets the array length in Awake, so leaderboard index arguments must be below it.
  /// </summary>
  public int leaderBoardNum;
  public string leaderBoardID_00;
  public string leaderBoardID_01;
  public string leaderBoardID_02;
  public string leaderBoardID_03;
  public string leaderBoardID_04;
  public string leaderBoardID_05;
  public string leaderBoardID_06;
  public string leaderBoardID_07;
  public string leaderBoardID_08;
  public string leaderBoardID_09;
  public string leaderBoardID_10;
  public string leaderBoardID_11;
  public string leaderBoardID_12;
  public string leaderBoardID_13;
  public string leaderBoardID_14;
  public string leaderBoardID_15;
  public string leaderBoardID_16;
  public string leaderBoardID_17;
  public string leaderBoardID_18;
  public string leaderBoardID_19;
  [HideInInspector]
  public string[] array_leaderBoardID;

  CS_Platformer gPlatformer;
  /// <summary>
  /// Pending actions for the callbacks: registHS means the score is reported next, and openHS means
  /// the leaderboard is shown once the earlier steps are done.
  /// </summary>
  bool registHS;
  bool openHS;
  /// <summary>
  /// Index and score saved by RegistScore or OpenHighScore for use inside the asynchronous
  /// callbacks.
  /// </summary>
  int leaderBoardIndex;
  int score;

  /// <summary>
  /// Slot i receives leaderBoardID_i unless that field equals the empty string, in which case the
  /// slot stays null.
  /// </summary>
  void Awake()
  {
    array_leaderBoardID = new string[leaderBoardNum];
    if ( leaderBoardID_00 != string.Empty ) {
      array_leaderBoardID[0] = leaderBoardID_00;
    }
    if ( leaderBoardID_01 != string.Empty ) {
      array_leaderBoardID[1] = leaderBoardID_01;
    }
    if ( leaderBoardID_02 != string.Empty ) {
      array_leaderBoardID[2] = leaderBoardID_02;
    }
    if ( leaderBoardID_03 != string.Empty ) {
      array_leaderBoardID[3] = leaderBoardID_03;
    }
    if ( leaderBoardID_04 != string.Empty ) {
      array_leaderBoardID[4] = leaderBoardID_04;
    }
    if ( leaderBoardID_05 != string.Empty ) {
      array_leaderBoardID[5] = leaderBoardID_05;
    }
    if ( leaderBoardID_06 != string.Empty ) {
      array_leaderBoardID[6] = leaderBoardID_06;
    }
    if ( leaderBoardID_07 != string.Empty ) {
      array_leaderBoardID[7] = leaderBoardID_07;
    }
    if ( leaderBoardID_08 != string.Empty ) {
      array_leaderBoardID[8] = leaderBoardID_08;
    }
    if ( leaderBoardID_09 != string.Empty ) {
      array_leaderBoardID[9] = leaderBoardID_09;
    }
    if ( leaderBoardID_10 != string.Empty ) {
      array_leaderBoardID[10] = leaderBoardID_10;
    }
    if ( leaderBoardID_11 != string.Empty ) {
      array_leaderBoardID[11] = leaderBoardID_11;
    }
    if ( leaderBoardID_12 != string.Empty ) {
      array_leaderBoardID[12] = leaderBoardID_12;
    }
    if ( leaderBoardID_13 != string.Empty ) {
      array_leaderBoardID[13] = leaderBoardID_13;
    }
    if ( leaderBoardID_14 != string.Empty ) {
      array_leaderBoardID[14] = leaderBoardID_14;
    }
    if ( leaderBoardID_15 != string.Empty ) {
      array_leaderBoardID[15] = leaderBoardID_15;
    }
    if ( leaderBoardID_16 != string.Empty ) {
      array_leaderBoardID[16] = leaderBoardID_16;
    }
    if ( leaderBoardID_17 != string.Empty ) {
      array_leaderBoardID[17] = leaderBoardID_17;
    }
    if ( leaderBoardID_18 != string.Empty ) {
      array_leaderBoardID[18] = leaderBoardID_18;
    }
    if ( leaderBoardID_19 != string.Empty ) {
      array_leaderBoardID[19] = leaderBoardID_19;
    }

  }

  /// <summary>
  /// InitializeInstance must come before Activate; Activate makes Play Games the Social.Active
  /// platform, which ShowLeaderboardUI later casts to.
  /// </summary>
  void Start () {

    gPlatformer = gameObject.GetComponent<CS_Platformer>();

    registHS = false;
    openHS = false;

    PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();

    PlayGamesPlatform.InitializeInstance(config);

    PlayGamesPlatform.DebugLogEnabled=true;
    PlayGamesPlatform.Activate();
  }


  public void Authenticate()
  {
    Social.localUser.Authenticate((bool success) => {

      Debug.Log ("XXXXXXXXXlogin: " + success ) ;


      if( success )
      {
        Debug.Log ( "XXXXXXXXXXX SUCCESSS XXXXXXXXXXX" ) ;

        // When both flags are set, only the report runs here; openHS stays set so the report
        // callback can show the leaderboard afterwards.
        if ( registHS== true) {
          registHS = false;

          ReportScore( score, array_leaderBoardID[leaderBoardIndex]);

        } else if ( openHS == true ) {

          openHS = false;

          ShowLeaderboardUI( array_leaderBoardID[leaderBoardIndex] );
        }

      }
      else
      {
        Debug.Log ( "XXXXXXXXXXX FAILED XXXXXXXXXXX" ) ;
        registHS = false;
        openHS = false;
      }

    });
  }


  public void ReportScore( int theScore, string theLeaderboardID)
  {
    Social.ReportScore(theScore, theLeaderboardID ,
      (bool success) => {

        Debug.Log ("XXXXXXXXX ReportScore: " + success ) ;

        if( success )
        {
          Debug.Log ( "VVVVVVVVVVV SUCCESSS VVVVVVVVVVV" ) ;

          if ( openHS ) {
            // Reached on the RegistScore path, where openHS is still set; the local score for this
            // leaderboard is cleared only after the report succeeds.
            gPlatformer.ClearScore (leaderBoardIndex);
            openHS = false;
            ShowLeaderboardUI( array_leaderBoardID[leaderBoardIndex] );
          }


        }
        else
        {
          Debug.Log ( "VVVVVVVVVVV FAILED VVVVVVVVVVV" ) ;
          registHS = false;
          openHS = false;
        }
      });
  }


  public void ShowLeaderboardUI( string theLeaderboardID)
  {
    ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(theLeaderboardID);
  }


  /// <summary>
  /// Example: RegistScore(2, 500) signs in, reports 500 to array_leaderBoardID[2], clears that
  /// local score, then opens that leaderboard.
  /// </summary>
  public void RegistScore( int theLeaderBoardIndex, int theScore)
  {
    leaderBoardIndex = theLeaderBoardIndex;
    score = theScore;
    registHS = true;
    openHS = true;

    Authenticate();
  }


  /// <summary>
  /// Skips the report: with registHS false, the sign-in callback goes straight to the leaderboard
  /// screen.
  /// </summary>
  public void OpenHighScore( int theLeaderBoardIndex)
  {
    leaderBoardIndex = theLeaderBoardIndex;
    registHS = false;
    openHS = true;

    Authenticate();
  }
  

}
