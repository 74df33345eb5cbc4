/*
 * Checks how MP3 resource files are stored and read for an account. The Account helper inserts a
 * practice row so the joined account name can be checked. Add writes files through
 * Mp3File_AddOrUpdate. The tests then verify the greeting list, the single active greeting,
 * activation and deactivation, updates and soft deletion. Each one is scoped by account id.
 */
using System.Linq;
using PELVELIN.BLL.ResourceFiles;
using PELVELIN.DAL;
using Xunit;

namespace PELVELIN.Tests
{
    public class ResourceFilesTests
    {
        static int Account(string name)
        {
            return Db.Insert("INSERT INTO Account (strNameOfPractice) VALUES (@n)", ("@n", name));
        }

        static int Add(int accountId, string fileName, bool isActive, int typeId = (int)ResourceFileTypes.GreetingRecording)
        {
            return ResourceFiles.Mp3File_AddOrUpdate(new Mp3FileContainer
            {
                FileName = fileName, RelativePath = "greetings/" + accountId + "/", TypeId = typeId, IsActive = isActive,
                Status = (int)ResourceFileStatus.Active, AccountId = accountId, CreatedById = 42
            });
        }

        [Fact]
        public void GreetingFilesAreAddedAndReadBackWithTheActiveOne()
        {
            int accountId = Account("Hillside Dental");
            int first = Add(accountId, "welcome.mp3", false);
            int second = Add(accountId, "closed.mp3", true);
            // A call recording of this account and a greeting of another account are both added to
            // show that the greeting list leaves them out.
            Add(accountId, "call.mp3", false, (int)ResourceFileTypes.CallRecording);
            Add(Account("Other"), "other.mp3", true);

            var all = ResourceFiles.Greetings_RetrieveAll(accountId);
            Assert.Equal(new[] { first, second }, all.Select(f => f.FileId));
            Assert.Equal(new[] { "welcome.mp3", "closed.mp3" }, all.Select(f => f.FileName));
            Assert.Equal(new[] { false, true }, all.Select(f => f.IsActive));
            Assert.All(all, f => Assert.Equal("Hillside Dental", f.AccountName));
            Assert.All(all, f => Assert.Equal(42, f.CreatedById));

            var active = ResourceFiles.Greetings_RetrieveActiveMp3(accountId);
            Assert.Equal(second, active.FileId);
            Assert.True(active.IsActive);
            // The full path and URL are both built from the relative path plus the file name,
            // under the fixed roots the test expects.
            Assert.Equal("/tmp/pelvelin-files/greetings/" + accountId + "/closed.mp3", active.FullPathToFile);
            Assert.Equal("http://localhost/files/greetings/" + accountId + "/closed.mp3", active.FullUrlToFile);
            var byId = ResourceFiles.Greetings_RetrieveByFileId(accountId, first);
            Assert.Equal("welcome.mp3", byId.FileName);
            Assert.Equal("greetings/" + accountId + "/", byId.RelativePath);
        }

        [Fact]
        public void MarkingAFileActiveLeavesTheOthersInactive()
        {
            int accountId = Account("Bayview");
            int first = Add(accountId, "a.mp3", true);
            int second = Add(accountId, "b.mp3", false);

            Assert.True(ResourceFiles.Greeting_MarkAsActive(second, accountId));
            Assert.Equal(second, ResourceFiles.Greetings_RetrieveActiveMp3(accountId).FileId);
            Assert.Equal(new[] { false, true }, ResourceFiles.Greetings_RetrieveAll(accountId).Select(f => f.IsActive));
            // Adding another active file returns a higher id and turns the previously active file
            // inactive, so at most one greeting stays active.
            Assert.True(Add(accountId, "c.mp3", true) > second);
            Assert.False(ResourceFiles.Greetings_RetrieveByFileId(accountId, second).IsActive);

            Assert.True(ResourceFiles.Greeting_MarkAsInActive(first, accountId));
            // Marking fails with false under an account that doesn't own the file, or for a file
            // id that doesn't exist.
            Assert.False(ResourceFiles.Greeting_MarkAsActive(first, Db.NewId()));
            Assert.False(ResourceFiles.Greeting_MarkAsInActive(Db.NewId(), accountId));
        }

        [Fact]
        public void AnAccountWithoutAnActiveGreetingGetsNone()
        {
            int accountId = Account("Quiet Clinic");
            int file = Add(accountId, "a.mp3", true);

            Assert.True(ResourceFiles.Greeting_MarkAsInActive(file, accountId));
            // With no active greeting the lookup returns null, whereas a by-id miss returns an
            // empty container with FileId 0.
            Assert.Null(ResourceFiles.Greetings_RetrieveActiveMp3(accountId));
            Assert.Equal(0, ResourceFiles.Greetings_RetrieveByFileId(Db.NewId(), file).FileId);
        }

        [Fact]
        public void UpdateRewritesTheFileAndDeleteHidesIt()
        {
            int accountId = Account("Northside");
            int keep = Add(accountId, "keep.mp3", false);
            int gone = Add(accountId, "gone.mp3", true);

            int updated = ResourceFiles.Mp3File_AddOrUpdate(new Mp3FileContainer { FileId = keep, FileName = "renamed.mp3", IsActive = true, AccountId = accountId });
            Assert.Equal(keep, updated);
            var file = ResourceFiles.Greetings_RetrieveByFileId(accountId, keep);
            Assert.Equal("renamed.mp3", file.FileName);
            Assert.Equal("greetings/" + accountId + "/", file.RelativePath);
            Assert.True(file.IsActive);
            // Updating a file id under another account changes nothing and returns 0.
            Assert.Equal(0, ResourceFiles.Mp3File_AddOrUpdate(new Mp3FileContainer { FileId = keep, FileName = "x.mp3", AccountId = Db.NewId() }));

            // Deleting only marks the file with the Deleted status. It drops out of the list but
            // can still be read by id.
            Assert.True(ResourceFiles.DeleteFile(gone, accountId));
            Assert.False(ResourceFiles.DeleteFile(gone, Db.NewId()));
            Assert.Equal(new[] { keep }, ResourceFiles.Greetings_RetrieveAll(accountId).Select(f => f.FileId));
            Assert.Equal((int)ResourceFileStatus.Deleted, ResourceFiles.Greetings_RetrieveByFileId(accountId, gone).Status);
        }
    }
}
