/*
 * Drives the admin area end to end on the shared running site. Each test adds rows directly or
 * through Site.Submit, which posts a form back with its anti-forgery token, then checks the page
 * the redirects end on and the database. The tests cover banners, categories at all three levels,
 * and products at each level. For products they check image upload, edits that keep untouched
 * values, and deletion. Every class in the collection shares one database, so tests look rows up
 * by values they chose rather than by counts or fixed ids.
 */
using Xunit;

namespace TalleRex.Tests
{
    /// <summary>
    /// Puts this class in the collection that shares one Site, so its tests never run alongside the
    /// other site tests.
    /// </summary>
    [Collection("site")]
    public class AdminTests(Site site)
    {
        [Fact]
        public void ShellLinksToCategoriesAndBannersAndTheBannerListShowsEveryRow()
        {
            Assert.Contains("<a href=\"/Admin/Banner\">", site.Page("/Admin"));
            // anhien false must still be listed, since the admin banner list shows every row.
            site.Insert("slideShow", new { images = "khuyen-mai.png", link = "/khuyen-mai", kieu = 3, thutu = 2, anhien = false });
            string banners = site.Page("/Admin/Banner");
            Assert.Matches("<img src=\"/image/khuyen-mai.png\"[^\n]*\\s*<td>/khuyen-mai</td><td>3</td><td>2</td><td>False</td>", banners);
            Assert.Contains("<a href=\"/Admin/C1\">", banners);
        }

        [Fact]
        public void CategoriesAreAddedEditedAndDeletedAtEachLevel()
        {
            var ids = new List<int>();
            // Builds a chain: each level is added under the id made just before it, ids[^1].
            foreach (var (level, ten, link) in new[] { (1, "Áo Nam", "ao-nam.html"), (2, "Áo Sơ Mi", "ao-so-mi.html"), (3, "Sơ Mi Đũi", "so-mi-dui.html") })
            {
                // For level 2 under c1 id 5, this gives "?id_c1=5" and the list "/Admin/C2/5";
                // level 1 has no parent.
                string parent = level == 1 ? "" : "?id_c" + (level - 1) + "=" + ids[^1];
                string list = level == 1 ? "/Admin/C1" : "/Admin/C" + level + "/" + ids[^1];
                // Link is sent as the raw name; the site turns "Sơ Mi Đũi" into "so-mi-dui.html".
                var response = site.Submit("/Admin/C" + level + "_ThemDanhMuc" + parent, new() { ["ten"] = ten, ["Link"] = ten, ["anhien"] = "true" });
                Assert.Equal(list, response.RequestMessage.RequestUri.AbsolutePath);
                Assert.Contains("<td>" + ten + "</td><td>" + link + "</td>", Site.Text(response));
                // Finds the new id by its unique Link, since other tests may have added rows.
                int id = Convert.ToInt32(site.Sql("SELECT id_c" + level + " FROM c" + level + " WHERE Link = $0", link));
                if (level < 3)
                {
                    // Only levels 1 and 2 link down to a child list.
                    Assert.Contains("<a href=\"/Admin/C" + (level + 1) + "/" + id + "\">", Site.Text(response));
                }
                string edit = "/Admin/C" + level + "_SuaDanhMuc?id_c" + level + "=" + id;
                // Posting the edit form back unchanged must keep the stored Link.
                site.Submit(edit, new());
                Assert.Equal(link, site.Sql("SELECT Link FROM c" + level + " WHERE id_c" + level + " = $0", id));
                // Renaming alone keeps the old Link rather than making a new one from the new
                // name.
                response = site.Submit(edit, new() { ["ten"] = ten + " mới" });
                Assert.Contains("<td>" + ten + " mới</td><td>" + link + "</td>", Site.Text(response));
                ids.Add(id);
            }
            // Deletes children before parents, starting at level 3.
            for (int level = 3; level >= 1; level--)
            {
                // ids[level - 2] is the parent's id, and this level's rows are listed on the
                // parent's page.
                string list = level == 1 ? "/Admin/C1" : "/Admin/C" + level + "/" + ids[level - 2];
                string xoa = "/Admin/C" + level + "_XoaDanhMuc?id_c" + level + "=" + ids[level - 1];
                string count = "SELECT count(*) FROM c" + level + " WHERE id_c" + level + " = $0";
                // Only the list's form deletes; opening the address deletes nothing.
                Assert.Contains("<button formaction=\"" + xoa + "\"", site.Page(list));
                // A plain GET of the delete address must leave the row, so the count stays 1.
                site.Http.GetAsync(xoa).Wait();
                Assert.Equal(1L, site.Sql(count, ids[level - 1]));
                // Posts the list page's form, with its token, to the delete address, as the list's
                // button formaction does.
                Assert.True(site.Submit(list, new(), action: xoa).IsSuccessStatusCode);
                Assert.Equal(0L, site.Sql(count, ids[level - 1]));
            }
        }

        [Fact]
        public void CategoryEditAndDeleteAnswer400WithoutAnIdAnd404ForAnUnknownOne()
        {
            // A missing id gives 400, and an id that no row has gives 404.
            foreach (var (url, status) in new[] { ("/Admin/C1_SuaDanhMuc", 400), ("/Admin/C1_SuaDanhMuc?id_c1=99999", 404),
                ("/Admin/C2_XoaDanhMuc", 400), ("/Admin/C2_XoaDanhMuc?id_c2=99999", 404) })
            {
                // Delete only acts on a posted form, so it takes fields and token from the C1 add
                // form; edit is fetched with a plain GET.
                var response = url.Contains("Xoa") ? site.Submit("/Admin/C1_ThemDanhMuc", new(), action: url) : site.Http.GetAsync(url).Result;
                Assert.Equal(status, (int)response.StatusCode);
            }
        }

        [Fact]
        public void ProductIsAddedWithAnImageEditedKeepingItAndDeleted()
        {
            int c1 = site.Insert("c1", new { ten = "Đồ thể thao" });
            // Sends "anh.png" as the image_nho upload along with the fields.
            var response = site.Submit("/Admin/C1_QLSP_Them?id_c1=" + c1, new()
            {
                ["ten"] = "Áo Đá Bóng", ["gia"] = "250000", ["masp"] = "DB01", ["Link"] = "Áo Đá Bóng", ["anhien"] = "true", ["hienthmucsanpham"] = "2"
            }, "anh.png");
            Assert.Equal("/Admin/C1_QLSP/" + c1, response.RequestMessage.RequestUri.AbsolutePath);
            string image = (string)site.Sql("SELECT image_nho FROM c4 WHERE masp = $0", "DB01");
            // The saved name is the slug of the product name, a hyphen, eight word characters,
            // then the uploaded extension.
            Assert.Matches("^ao-da-bong-\\w{8}\\.png$", image);
            Assert.True(File.Exists(Path.Combine(site.Root, "image", image)));
            Assert.Matches("<img src=\"/image/" + image + "\"[^\n]*\\s*<td>Áo Đá Bóng</td><td>DB01</td><td>250000</td>", Site.Text(response));
            int id = Convert.ToInt32(site.Sql("SELECT id_c4 FROM c4 WHERE masp = $0", "DB01"));
            // Only ten changes and no file is sent, so the image and the other fields must
            // survive.
            site.Submit("/Admin/C1_QLSP_Sua?id_c4=" + id, new() { ["ten"] = "Áo Đá Bóng Mới" });
            // gia reads "250000.0" because SQLite renders the stored REAL that way. anhien true is
            // stored as 1. Link is made from the name at creation and stays the same after the
            // rename.
            Assert.Equal("Áo Đá Bóng Mới|250000.0|2|1|ao-da-bong.html|" + image,
                site.Sql("SELECT ten || '|' || gia || '|' || hienthmucsanpham || '|' || anhien || '|' || Link || '|' || image_nho FROM c4 WHERE id_c4 = $0", id));
            // Deletes through the product list's form and must land back on that list.
            response = site.Submit("/Admin/C1_QLSP/" + c1, new(), action: "/Admin/C1_QLSP_Xoa?id_c4=" + id);
            Assert.Equal("/Admin/C1_QLSP/" + c1, response.RequestMessage.RequestUri.AbsolutePath);
            Assert.DoesNotContain("Áo Đá Bóng", Site.Text(response));
        }

        [Fact]
        public void ProductsAddedAtLevelsTwoAndThreeAppearOnTheirListsKeepingNoFileThatIsNoImage()
        {
            int c1 = site.Insert("c1", new { ten = "Giày dép" });
            int c2 = site.Insert("c2", new { id_c1 = c1, ten = "Giày" });
            int c3 = site.Insert("c3", new { id_c1 = c1, id_c2 = c2, ten = "Giày chạy" });
            foreach (var (level, id, ten) in new[] { (2, c2, "Giày da"), (3, c3, "Giày chạy bộ") })
            {
                // "anh" has no extension, so it is not taken as an image and no file name is
                // saved.
                var response = site.Submit("/Admin/C" + level + "_QLSP_Them?id_c" + level + "=" + id, new() { ["ten"] = ten, ["Link"] = ten }, "anh");
                Assert.Equal("/Admin/C" + level + "_QLSP/" + id, response.RequestMessage.RequestUri.AbsolutePath);
                Assert.Contains("<td>" + ten + "</td>", Site.Text(response));
                // A NULL column comes back from ExecuteScalar as DBNull.Value.
                Assert.Equal(DBNull.Value, site.Sql("SELECT image_nho FROM c4 WHERE ten = $0", ten));
            }
        }
    }
}
