/*
 * Runs a four-pad memory game: CurrentGame holds the pad sequence, storyboards act as timers to
 * replay it, and each press is checked against it. A new game waits one second, then adds one
 * random pad and lights it. CheckButtonPress handles each press: it flags a miss, advances the
 * player, or at the end of the sequence records the score, adds a step and schedules a replay. In
 * the replay, StartLoop lights one pad and GameLoop_Completed calls it again when its timer ends.
 * Scores are stored as text and shown as two digits.
 */
namespace Simon
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Input;
    using TallaVia;
    using Microsoft.Surface.Presentation;
    using Microsoft.Surface.Presentation.Controls;

    public partial class Simon : SurfaceUserControl
    {
        //Used to track Scores
        string CurrentScore = "00";
        /// <summary>
        /// Both scores are decimal text and go through int.Parse wherever they are compared or
        /// shown.
        /// </summary>
        string TopScore = "00";

        //Keeps track of Game order
        System.Collections.Generic.List<int> CurrentGame = new System.Collections.Generic.List<int>();
        /// <summary>
        /// CurrentGame holds pad numbers 1 to 4 (1 green, 2 red, 3 yellow, 4 blue); CurrentPlayer
        /// gains only the last press of each completed round.
        /// </summary>
        System.Collections.Generic.List<int> CurrentPlayer = new System.Collections.Generic.List<int>();

        //Keeps track of place in List of Buttons pressed
        int CurrentPosition = 0;
        /// <summary>
        /// CurrentPosition is the next index StartLoop will light; PlayerPosition is the index the
        /// next press must match.
        /// </summary>
        int PlayerPosition = 0;

        //Make sure we don't Start Pressing Button before finished with another one.
        bool GameLoopActive = false;

        //Create a New Game
        public Simon()
        {
            this.InitializeComponent();
            SimonSounds.AutoPlay = true;
        }
        
        private void PrefsBtn_Click(object sender, RoutedEventArgs e)
        {
            PlaySound("Audio/SmallBtnClick.mp3");
            Storyboard sbPrefsBtn = this.TopSimonGrid.FindResource("PrefsBtnPressedKey") as Storyboard;
            sbPrefsBtn.Begin();
            // The FRONT button on the back side also uses this handler, so each call turns the
            // board to the other side.
            SilverlightFX1.ExecuteFlip();
        }

        private void PrefsStateTimer_Completed(object sender, EventArgs e)
        {
        }

        private void ScoresBtn_Click(object sender, RoutedEventArgs e)
        {
            PlaySound("Audio/SmallBtnClick.mp3");
            Storyboard sbNewBtn = this.TopSimonGrid.FindResource("NewBtnPressedKey") as Storyboard;
            sbNewBtn.Begin();
            // NewBtnPressedKey lasts two seconds and its completion restores the current score, so
            // the best score shows only for that time.
            FormatScoreBoard(int.Parse(TopScore));
        }

        private void TopScoresTimer_Completed(object sender, EventArgs e)
        {

            FormatScoreBoard(int.Parse(CurrentScore));

            Storyboard sbPrefsBtn = this.TopSimonGrid.FindResource("PrefsBtnPressedKey") as Storyboard;
            sbPrefsBtn.Begin();

        }

        private void NewBtn_Click(object sender, RoutedEventArgs e)
        {
            PlaySound("Audio/SmallBtnClick.mp3");
            FormatScoreBoard(0);

            Storyboard sbPrefsBtn = this.TopSimonGrid.FindResource("PrefsBtnPressedKey") as Storyboard;
            sbPrefsBtn.Begin();

            Storyboard sbStartGameTimerKey = this.TopSimonGrid.FindResource("StartGameTimerKey") as Storyboard;
            sbStartGameTimerKey.Begin();
        }

        private void StartGameTimer_Completed(object sender, EventArgs e)
        {
            // The lists are replaced and the positions and score reset, so no state from the
            // previous game carries over.
            CurrentScore = "00";
            CurrentPosition = 0;
            PlayerPosition = 0;
            CurrentGame = new System.Collections.Generic.List<int>();
            CurrentPlayer = new System.Collections.Generic.List<int>();

            //Start the Game Queue
            ButtonByIndex(RandomNumber(1, 5));
        }

        private void ButtonByIndex(int Indexer)
        {
            CurrentGame.Add(Indexer);
            // CurrentPosition becomes 1, which marks this first step as played, so StartLoop won't
            // light it again.
            CurrentPosition += 1;
            PlayerPosition = 0;
            ButtonFireAnimation(Indexer);
        }

        /// <summary>
        /// Stopping the player and rewinding it to zero leaves the sender ready to play from the
        /// start.
        /// </summary>
        private void Sound_MediaEnded(object sender, RoutedEventArgs e)
        {
            (sender as MediaElement).Stop();
            (sender as MediaElement).Position = TimeSpan.Zero;
        }

        private void CheckButtonPress(int PressButId)
        {
            // Before any game starts the sequence is empty, so presses are ignored.
            if (CurrentGame.Count > 0)
            {
                //If !Equal, fail
                if (CurrentGame[PlayerPosition] != PressButId)
                {
                    //Sounds: Failure tone
                    PlaySound("Audio/Fail.mp3");

                    //Initiate Failure tone and Score Card Flip.
                    FormatScoreBoard(int.Parse(CurrentScore));

                    //Unhightlist PressedButton
                    Storyboard sbNewBtn = this.TopSimonGrid.FindResource("NewBtnPressedKey") as Storyboard;
                    // After two seconds this storyboard runs TopScoresTimer_Completed. The
                    // sequence and PlayerPosition are left as they are, so a later press is still
                    // checked against the same step.
                    sbNewBtn.Begin();
                }
                else
                {
                    PlayerPosition += 1;

                    //If At end of Array
                    if (PlayerPosition == CurrentGame.Count)
                    {
                        CurrentPlayer.Add(PressButId);

                        // A full repeat sets PlayerPosition equal to Count. With [2,4,1], the
                        // third correct press makes it 3, the score becomes "3", and the board
                        // shows "03".
                        int GameSize = PlayerPosition;
                        CurrentScore = GameSize.ToString();

                        if (int.Parse(TopScore) < GameSize)
                        {
                            TopScore = CurrentScore;
                        }

                        // The board is rewritten only when the new size is greater than the number
                        // it shows.
                        if (GameSize > int.Parse(ActiveScoreCount.Text))
                        {
                            FormatScoreBoard(int.Parse(CurrentScore));
                        }

                        PlayerPosition = 0;

                        CurrentPosition = 0;
                        // A new random pad is appended. With CurrentPosition at 0,
                        // GameLoopStartKey waits one second and then GameLoop_Completed replays
                        // from the first step.
                        CurrentGame.Add(RandomNumber(1, 5));

                        Storyboard sbGameLoopStartKey = this.TopSimonGrid.FindResource("GameLoopStartKey") as Storyboard;
                        sbGameLoopStartKey.Begin();
                    }// End at Array End
                    else
                    {
                        // Mid-round this usually plays nothing: after a full replay
                        // CurrentPosition equals Count, and during a replay GameLoopActive is set.
                        StartLoop();
                    }
                }//Check for Matching Button
            }
        }

        private void StartLoop()
        {
            // Each call lights one step and starts the 0.6-second GameLoopKey, which calls back
            // here when it ends. A sequence of 3 lights at about 0, 0.6 and 1.2 seconds and stops
            // when CurrentPosition reaches 3. The flag keeps a second chain from starting.
            if (CurrentPosition < CurrentGame.Count && GameLoopActive == false)
            {
                GameLoopActive = true;
                ButtonFireAnimation(CurrentGame[CurrentPosition]);
                CurrentPosition += 1;

                Storyboard GameLoopKey = this.TopSimonGrid.FindResource("GameLoopKey") as Storyboard;
                GameLoopKey.Begin();
            }
        }

        private void GameLoop_Completed(object sender, EventArgs e)
        {
            // GameLoopKey and GameLoopStartKey both end here; the flag is cleared first so
            // StartLoop can take the next step.
            GameLoopActive = false;
            StartLoop();
        }

        private void Green_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Storyboard sbGreenBtn = this.TopSimonGrid.FindResource("GreenBtnPressedKey") as Storyboard;
            sbGreenBtn.Begin();
            CheckButtonPress(1);
            PlaySound("Audio/tone1.mp3");
        }

        private void Red_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Storyboard sbRedBtn = this.TopSimonGrid.FindResource("RedBtnPressedKey") as Storyboard;
            sbRedBtn.Begin();
            CheckButtonPress(2);
            PlaySound("Audio/tone2.mp3");
        }

        private void BlueBtn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Storyboard sbBlueBtn = this.TopSimonGrid.FindResource("BlueBtnPressedKey") as Storyboard;
            sbBlueBtn.Begin();
            // Blue is 4 and yellow is 3, the same numbers ButtonFireAnimation uses, because
            // presses are compared with stored sequence values.
            CheckButtonPress(4);
            PlaySound("Audio/tone4.mp3");
        }

        private void YellowBtn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Storyboard sbYellowBtn = this.TopSimonGrid.FindResource("YellowBtnPressedKey") as Storyboard;
            sbYellowBtn.Begin();
            CheckButtonPress(3);
            PlaySound("Audio/tone3.mp3");
        }
        
        private void FrontBtn_ContactUp(object sender, ContactEventArgs e)
        {
            PrefsBtn_Click(sender, null);
        }

        private void GreenBtn2_Click(object sender, RoutedEventArgs e)
        {
            // Touch clicks forward to the mouse handlers with null event args, which those
            // handlers never read.
            Green_MouseLeftButtonUp(sender, null);
        }

        private void RedBtn2_Click(object sender, RoutedEventArgs e)
        {
            Red_MouseLeftButtonUp(sender, null);
        }

        private void BlueBtn2_Click(object sender, RoutedEventArgs e)
        {
            BlueBtn_MouseLeftButtonUp(sender, null);
        }

        private void YellowBtn2_Click(object sender, RoutedEventArgs e)
        {
            YellowBtn_MouseLeftButtonUp(sender, null);
        }

        private void PlaySound(string SoundFile)
        {
            SimonSounds.SetSource(SoundFile);
        }
         
        private void FormatScoreBoard(int ScoreValue)
        {
            // Pads the score to two digits: 7 shows as "07", 42 as "42", and 100 or more as "99".
            if (ScoreValue < 10)
            {
                ActiveScoreCount.Text = "0" + ScoreValue.ToString();
            }
            else if (ScoreValue < 100)
            {
                ActiveScoreCount.Text = ScoreValue.ToString();
            }
            else
            {
                ActiveScoreCount.Text = "99";
            }
        }

        private void ButtonFireAnimation(int BtnIndex)
        { //add highlighting things and sounds
            // Values outside 1 to 4 light nothing.
            switch (BtnIndex)
            {
                case 1:
                    Storyboard sbGreenBtn = this.TopSimonGrid.FindResource("GreenBtnPressedKey") as Storyboard;
                    sbGreenBtn.Begin();
                    PlaySound("Audio/tone1.mp3");
                    break;
                case 2:
                    Storyboard sbRedBtn = this.TopSimonGrid.FindResource("RedBtnPressedKey") as Storyboard;
                    sbRedBtn.Begin();
                    PlaySound("Audio/tone2.mp3");
                    break;
                case 3:
                    Storyboard sbYellowBtn = this.TopSimonGrid.FindResource("YellowBtnPressedKey") as Storyboard;
                    sbYellowBtn.Begin();
                    PlaySound("Audio/tone3.mp3");
                    break;
                case 4:
                    Storyboard sbBlueBtn = this.TopSimonGrid.FindResource("BlueBtnPressedKey") as Storyboard;
                    sbBlueBtn.Begin();
                    PlaySound("Audio/tone4.mp3");
                    break;
            }
        }

        private int RandomNumber(int min, int max) 
        { 
           // Random.Next excludes the upper bound, so RandomNumber(1, 5) returns 1 to 4.
           return new Random().Next(min, max); 
        } 
    }
}
