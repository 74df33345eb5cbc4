/*
 * Stores and looks up media items and media galleries for an account through stored procedures.
 * Each method opens a fresh SqlConnection in a using block and shares no state with the others.
 * Writes either read an integer back from an output parameter or return a fixed value. Reads map
 * rows with the base class's Get...FromDataReader helpers and return an empty container or list
 * when nothing matches. The two gallery methods call procedures without the PELVELIN prefix that
 * the media item procedures carry.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;


namespace PELVELIN.DAL.SqlClient
{
    public class SqlMediaGalleryProvider : MediaGalleryProvider
    {
        #region public methods / overrides
        /// <summary>
        /// Inserts or edits a media item in one call, passing the container's Id as given. It
        /// returns the integer the procedure writes to its output parameter.
        /// </summary>
        public override int AddUpdate(MediaItemContainer container)
        {
            using (SqlConnection dc = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_MediaItems_AddEdit", dc);
                cmd.Parameters.Add(new SqlParameter("@Id", container.Id));
                cmd.Parameters.Add(new SqlParameter("@Name", container.ImageName));
                cmd.Parameters.Add(new SqlParameter("@AccountId", container.AccountId));
                cmd.Parameters.Add(new SqlParameter("@ImageUrl", container.ImageURL));
                cmd.Parameters.Add(new SqlParameter("@StatusId", container.StatusId));
                cmd.Parameters.Add(new SqlParameter("@ThumbnailUrl", container.ThumbnailURL));
                cmd.Parameters.Add(new SqlParameter("@Height", container.Height));
                cmd.Parameters.Add(new SqlParameter("@Width", container.Width));
                // The output parameter is declared Int32, so its value comes back as a boxed int.
                // It only holds the procedure's value after the command has run, which is why the
                // return below follows ExecuteScalar.
                SqlParameter p = new SqlParameter();
                p.Direction = ParameterDirection.Output;
                p.ParameterName = "result";
                p.DbType = DbType.Int32;
                p.Value = 0;
                cmd.Parameters.Add(p);

                cmd.CommandType = CommandType.StoredProcedure;

                dc.Open();

                // The scalar result is discarded; only the output parameter carries the answer.
                ExecuteScalar(cmd);

                return (int)p.Value;
            }
        }

        /// <summary>
        /// Deletes a media item of an account and reports 1, or 0 when nothing is attempted.
        /// </summary>
        public override int Delete(MediaItemContainer container)
        {
            // An Id of 0 short-circuits: 0 is returned, and no connection is opened and no
            // procedure is called.
            if (container.Id == 0)
            {
                return 0;
            }

            using (SqlConnection dc = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_MediaItems_Delete", dc);
                cmd.Parameters.Add(new SqlParameter("@Id", container.Id));
                cmd.Parameters.Add(new SqlParameter("@accountId", container.AccountId));

                cmd.CommandType = CommandType.StoredProcedure;

                dc.Open();

                ExecuteScalar(cmd);

                // 1 is returned whenever the call completes without an exception. The procedure's
                // scalar result is not used to confirm that a row was removed.
                return 1;
            }
        }

        /// <summary>
        /// Lists all media items of an account with no paging. An account with no items yields an
        /// empty list, not null.
        /// </summary>
        public override List<MediaItemContainer> RetrieveByAccountId(int accountId)
        {
            List<MediaItemContainer> list = new List<MediaItemContainer>();

            using (SqlConnection dc = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_MediaItems_RetrieveByAccountId", dc);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

                dc.Open();

                SqlDataReader reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    list = GetMediaItemContainerCollectionFromDataReader(reader);
                }

                return list;
            }
        }

        /// <summary>
        /// Finds one item of an account by its URL. Only the first row is mapped, and a new empty
        /// container comes back when there is no match.
        /// </summary>
        public override MediaItemContainer RetrieveByUrl(int accountId, string url)
        {
            MediaItemContainer mediaItem = new MediaItemContainer();

            using (SqlConnection dc = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_MediaItems_RetrieveByUrl", dc);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@AccountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@Url", url));

                dc.Open();

                SqlDataReader reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    reader.Read();
                    mediaItem = GetMediaItemContainerFromDataReader(reader);
                }

                return mediaItem;
            }
        }

        /// <summary>
        /// Looks up one item by id, with the account id passed alongside. It follows the same
        /// first-row and empty-container rules as RetrieveByUrl.
        /// </summary>
        public override MediaItemContainer RetrieveById(int accountId, int id)
        {
            MediaItemContainer mediaItem = new MediaItemContainer();

            using (SqlConnection dc = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_MediaItems_RetrieveByID", dc);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@id", id));
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

                dc.Open();

                SqlDataReader reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    reader.Read();
                    mediaItem = GetMediaItemContainerFromDataReader(reader);
                }

                return mediaItem;
            }
        }

        /// <summary>
        /// Adds or edits a gallery, sending userId beside the container's fields. It returns the
        /// output value the procedure sets.
        /// </summary>
        public override int MediaGalleryAdd(int userId, MediaGalleryContainer container)
        {
            using (SqlConnection dc = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_MediaGallery_AddEdit", dc);
                cmd.Parameters.Add(new SqlParameter("@GalleryId", container.galleryId));
                cmd.Parameters.Add(new SqlParameter("@AccountID", container.accountId));
                cmd.Parameters.Add(new SqlParameter("@GalleryURL", container.galleryURL));
                cmd.Parameters.Add(new SqlParameter("@StatusId", container.statusId));
                cmd.Parameters.Add(new SqlParameter("@UserID", userId));
                // No DbType is set on this parameter; assigning 0 below makes SqlParameter infer
                // Int32, which the (int) cast at the end relies on.
                SqlParameter p = new SqlParameter();
                p.Direction = ParameterDirection.Output;
                p.ParameterName = "result";
                p.Value = 0;
                cmd.Parameters.Add(p);

                cmd.CommandType = CommandType.StoredProcedure;

                dc.Open();

                ExecuteScalar(cmd);

                return (int)p.Value;
            }
        }

        /// <summary>
        /// Returns the galleries of an account, optionally narrowed to one gallery.
        /// </summary>
        public override List<MediaGalleryContainer> RetrieveMediaGallery(int accountID, int galleryId)
        {
            List<MediaGalleryContainer> list = new List<MediaGalleryContainer>();

            using (SqlConnection dc = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_MediaGallery_Get", dc);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@AccountID", accountID));
                // A galleryId of 0 or less leaves @GalleryId off the call, so the procedure runs
                // with only @AccountID. For example, galleryId 5 sends both parameters and
                // galleryId 0 sends one.
                if (galleryId > 0)
                {
                    cmd.Parameters.Add(new SqlParameter("@GalleryId", galleryId));
                }

                dc.Open();

                SqlDataReader reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    list = GetMediaGalleryContainerCollectionFromDataReader(reader);
                }

                return list;
            }
        }

        #endregion
    }
}
