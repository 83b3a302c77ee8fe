using System;
using Assets.Scripts.Engine;
using Assets.Scripts.Events;
using Prime31;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The event payload, the time stamp and the quest record.
    /// </summary>
    public class ScriptTests
    {
        [Fact]
        public void CustomObjectGivesItsValueOrThrows()
        {
            Assert.Equal("text", new CustomObject("text").GetValue<string>());
            // A stored null still counts as a value. Only Empty holds none.
            Assert.Null(new CustomObject(null).GetValue<string>());
            Assert.Throws<UnityException>(() => new CustomObject(5).GetValue<string>());
            Assert.Throws<UnityException>(() => CustomObject.Empty.GetValue<string>());
        }

        [Fact]
        public void CustomObjectContainsValue()
        {
            Assert.True(new CustomObject(null).ContainsValue());
            Assert.False(CustomObject.Empty.ContainsValue());
            Assert.True(new CustomObject("text").ContainsValue<string>());
            Assert.False(new CustomObject("text").ContainsValue<Uri>());
            // The typed check fails on null, since a null has no type to match.
            Assert.False(new CustomObject(null).ContainsValue<string>());
            Assert.False(CustomObject.Empty.ContainsValue<string>());
        }

        [Fact]
        public void DateTimeStringHasNoColons()
        {
            // Hyphens replace colons in the time, and the offset is signed whole hours.
            Assert.Matches(@"^\d{4}-\d{2}-\d{2} \d{2}-\d{2}-\d{2}-\d{6} [+-]\d{1,2}$", DateUtils.GetDateTimeString());
        }

        [Fact]
        public void QuestStateEnumIsAnUncheckedCast()
        {
            Assert.Equal(GPGQuestState.Completed, new GPGQuest { state = 3 }.stateEnum);
            // Any int casts, so state 7 gives an undefined enum value instead of an error.
            Assert.False(Enum.IsDefined(new GPGQuest { state = 7 }.stateEnum));
        }
    }
}
