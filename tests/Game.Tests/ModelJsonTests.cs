using Game.Model.Shared;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Server payloads whose nested object is absent: JsonUtility gives an empty object, and the
    /// model code relies on that.
    /// </summary>
    public class ModelJsonTests
    {
        [Theory]
        [InlineData("{\"endsOn\":5,\"seasonName\":\"S\",\"trophyCap\":9}", false)]
        [InlineData("{\"endsOn\":5,\"seasonName\":\"S\",\"trophyCap\":9,\"seasonEnding\":null}", false)]
        [InlineData("{\"endsOn\":5,\"seasonName\":\"S\",\"trophyCap\":9,\"seasonEnding\":{\"trophiesOld\":3,\"trophiesNew\":1}}", true)]
        public void SeasonStateValidateDropsAnAbsentSeasonEnding(string json, bool hasEnding)
        {
            var state = JsonUtility.FromJson<SeasonState>(json);
            Assert.NotNull(state.SeasonEnding);

            var validated = SeasonState.Validate(state);

            Assert.Equal(hasEnding, validated.SeasonEnding != null);
            Assert.Equal(5, validated.EndsOn);
            Assert.Equal("S", validated.SeasonName);
            Assert.Equal(9, validated.TrophyCap);
        }
    }
}
