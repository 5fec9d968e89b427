/*
 * Two tests drive rooms through the shared GameTest helpers. The first loads a plain scene and
 * taps its door after a second of play. The second builds a code room with the code "42", where a
 * wrong two-digit entry is cleared before the right digits let the player pass the door.
 */
using Example;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Tests
{
    /// <summary>A room of each kind is passed through its base class: plain, code and cells.</summary>
    public class RoomKindsTest : GameTest
    {
        [Fact]
        public void PlainRoomOpensOnItsDoor()
        {
            Player.LoadScene("Stage1Scene");
            Player.Run(1f);
            Player.Tap("Door");
            PassThroughDoor();
        }

        [Fact]
        public void CodeRoomOpensOnTheRightCodeAndClearsAWrongOne()
        {
            Room<Stage14Script>(14, view =>
            {
                view.CodeTab = Rooms.CodeTab("42");
                Build.Click("Code Toggle Button", "OnCodeTabToggleClick", null, -1.8f, 0.6f);
            });
            Player.Tap("Code Toggle Button");
            Player.Tap("Digit1");
            Player.Tap("Digit2");
            // Two wrong digits, as many as the code has, leave the code text empty.
            Assert.Equal(string.Empty, Find("CodeText").GetComponent<TypogenicText>().Text);
            Player.Tap("Digit4");
            Player.Tap("Digit2");
            PassThroughDoor();
        }
    }
}
