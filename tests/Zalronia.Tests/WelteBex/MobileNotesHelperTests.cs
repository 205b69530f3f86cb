/*
 * Tests for MobileNotesHelper.ProcessNotes, which takes the device's notes and the job's held
 * notes. New device text is put in front of the held notes with a space between. Text the held
 * notes already contain is not added again.
 */
using Xunit;
using Zalronia.MobileMessageServer.MessageProcessing.ZalroniaLive.Skips;

namespace Zalronia.Tests.WelteBex
{
    public class MobileNotesHelperTests
    {
        [Fact]
        public void NotesFromTheDeviceGoInFrontOfTheNotesHeld()
        {
            Assert.Equal("Gate locked, left at kerb Access via rear lane", MobileNotesHelper.ProcessNotes("Gate locked, left at kerb", "Access via rear lane"));
        }

        [Fact]
        public void NotesTheJobAlreadyHoldsAreNotAddedAgain()
        {
            // "Gate locked" already appears in the held notes, so the result is the held notes
            // unchanged.
            Assert.Equal("Gate locked, left at kerb Access via rear lane", MobileNotesHelper.ProcessNotes("Gate locked", "Gate locked, left at kerb Access via rear lane"));
        }
    }
}
