/*
 * Exercises MediaGallery. Media items are added or edited through AddUpdate, found by account, id
 * or image URL, and deleted within their account. Galleries are added or edited through
 * MediaGalleryAdd, with the acting user's id recorded as creator or editor. The Item helper
 * derives URLs from the account and name, so lookups by URL can rebuild them.
 */
using System;
using System.Linq;
using PELVELIN.BLL.MediaGallery;
using PELVELIN.DAL;
using Xunit;

namespace PELVELIN.Tests
{
    public class MediaGalleryTests
    {
        /// <summary>
        /// Uses a fixed 480 by 640 size. An id of 0 makes AddUpdate add the item, and a non-zero id
        /// makes it edit the item with that id.
        /// </summary>
        static MediaItemContainer Item(int accountId, string name, int id = 0)
        {
            return new MediaItemContainer
            {
                Id = id, AccountId = accountId, ImageName = name, ImageURL = $"http://cdn/{accountId}/{name}.png",
                ThumbnailURL = $"http://cdn/{accountId}/{name}-t.png", Height = 480, Width = 640, StatusId = (int)MediaStatus.Active
            };
        }

        [Fact]
        public void ItemsAreAddedAndFoundByAccountIdAndUrl()
        {
            int accountId = Db.NewId();
            int logo = MediaGallery.AddUpdate(Item(accountId, "logo"));
            int office = MediaGallery.AddUpdate(Item(accountId, "office"));
            // Uses the same name under another account, which the listing below must leave out.
            MediaGallery.AddUpdate(Item(Db.NewId(), "logo"));

            var all = MediaGallery.RetrieveByAccountId(accountId);
            // Items list in insertion order.
            Assert.Equal(new[] { logo, office }, all.Select(i => i.Id));
            Assert.Equal(new[] { "logo", "office" }, all.Select(i => i.ImageName));

            var byId = MediaGallery.RetrieveById(accountId, office);
            Assert.Equal((office, accountId, "office", $"http://cdn/{accountId}/office.png", $"http://cdn/{accountId}/office-t.png", 480, 640),
                (byId.Id, byId.AccountId, byId.ImageName, byId.ImageURL, byId.ThumbnailURL, byId.Height, byId.Width));
            // The URL lookup takes the full image URL and returns that item.
            Assert.Equal(logo, MediaGallery.RetrieveByUrl(accountId, $"http://cdn/{accountId}/logo.png").Id);
        }

        [Fact]
        public void AddUpdateWithAnIdEditsTheAccountsItemOnly()
        {
            int accountId = Db.NewId();
            int id = MediaGallery.AddUpdate(Item(accountId, "draft"));
            var edit = Item(accountId, "final", id);
            edit.StatusId = (int)MediaStatus.Pending;

            Assert.Equal(id, MediaGallery.AddUpdate(edit));
            // Editing with this id under another account has no effect: the account still holds
            // one item named final.
            MediaGallery.AddUpdate(Item(Db.NewId(), "hijack", id));

            var stored = MediaGallery.RetrieveByAccountId(accountId).Single();
            Assert.Equal((id, "final", (int)MediaStatus.Pending), (stored.Id, stored.ImageName, stored.StatusId));
            // After the rename, the URL lookup finds the item under its new URL.
            Assert.Equal(id, MediaGallery.RetrieveByUrl(accountId, $"http://cdn/{accountId}/final.png").Id);
        }

        [Fact]
        public void DeleteRemovesTheAccountsItemAndLookupsThatFindNothingAreEmpty()
        {
            int accountId = Db.NewId();
            int keep = MediaGallery.AddUpdate(Item(accountId, "keep"));
            int drop = MediaGallery.AddUpdate(Item(accountId, "drop"));

            // With Id 0 nothing is deleted and 0 is returned.
            Assert.Equal(0, MediaGallery.Delete(new MediaItemContainer { AccountId = accountId }));
            // Under the wrong account the call still returns 1, yet the listing below shows keep
            // survives, so the result alone does not confirm a removal.
            Assert.Equal(1, MediaGallery.Delete(new MediaItemContainer { Id = keep, AccountId = Db.NewId() }));
            Assert.Equal(1, MediaGallery.Delete(new MediaItemContainer { Id = drop, AccountId = accountId }));

            Assert.Equal(new[] { keep }, MediaGallery.RetrieveByAccountId(accountId).Select(i => i.Id));
            Assert.Equal(0, MediaGallery.RetrieveById(accountId, drop).Id);
            Assert.Equal(0, MediaGallery.RetrieveById(Db.NewId(), keep).Id);
            // A URL miss returns an object with a null ImageURL, not null.
            Assert.Null(MediaGallery.RetrieveByUrl(accountId, $"http://cdn/{accountId}/drop.png").ImageURL);
            Assert.Empty(MediaGallery.RetrieveByAccountId(Db.NewId()));
        }

        [Fact]
        public void GalleriesAreAddedEditedAndRetrievedAllOrOne()
        {
            int accountId = Db.NewId(), creator = Db.NewId(), editor = Db.NewId();
            // The acting user comes first. With galleryId 0 the call adds a gallery and records
            // that user as createdBy.
            int first = MediaGallery.MediaGalleryAdd(creator, new MediaGalleryContainer { accountId = accountId, galleryURL = "http://g/1" });
            int second = MediaGallery.MediaGalleryAdd(creator, new MediaGalleryContainer { accountId = accountId, galleryURL = "http://g/2" });
            MediaGallery.MediaGalleryAdd(creator, new MediaGalleryContainer { accountId = Db.NewId(), galleryURL = "http://g/other" });

            // With a galleryId the call edits that gallery, returns the same id and records the
            // user as updatedBy, leaving createdBy alone.
            int edited = MediaGallery.MediaGalleryAdd(editor, new MediaGalleryContainer
            {
                galleryId = second, accountId = accountId, galleryURL = "http://g/2b", statusId = (int)GalleryStatus.Pending
            });

            Assert.Equal(second, edited);
            // A galleryId of 0 asks for all of the account's galleries, in insertion order.
            var all = MediaGallery.RetrieveMediaGallery(accountId, 0);
            Assert.Equal(new[] { first, second }, all.Select(g => g.galleryId));
            Assert.Equal(new[] { "http://g/1", "http://g/2b" }, all.Select(g => g.galleryURL));
            // A gallery never edited keeps updatedBy 0 and updateDate DateTime.MinValue, while its
            // createDate is set.
            Assert.Equal((accountId, creator, 0, DateTime.MinValue), (all[0].accountId, all[0].createdBy, all[0].updatedBy, all[0].updateDate));
            Assert.NotEqual(DateTime.MinValue, all[0].createDate);
            var one = MediaGallery.RetrieveMediaGallery(accountId, second).Single();
            Assert.Equal((creator, editor, (int)GalleryStatus.Pending), (one.createdBy, one.updatedBy, one.statusId));
            Assert.NotEqual(DateTime.MinValue, one.updateDate);
            Assert.Empty(MediaGallery.RetrieveMediaGallery(Db.NewId(), 0));
        }
    }
}
