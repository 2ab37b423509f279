/*
 * Checks the public pages on the shared running site: home page lists and banners, hidden rows,
 * the layout's menus and search box, search by category with paging, news, support, policy and the
 * not-found page. Tests insert their own rows straight into the database with Site.Insert and read
 * the rendered, decoded HTML with Site.Page. Rows from every site test stay in the shared
 * database, so each test uses names and values that no other test reuses.
 */
using Xunit;

namespace TalleRex.Tests
{
    [Collection("site")]
    public class StorefrontTests(Site site)
    {
        /// <summary>
        /// Inserts a visible product at 150000 with image "&lt;ten&gt;.png". Arguments left null
        /// still become columns and are written as NULL.
        /// </summary>
        int Product(string ten, object hienthmucsanpham = null, object giacu = null, object luotxem = null, object anhien = null, object id_c1 = null, object id_c2 = null)
        {
            return site.Insert("c4", new { ten, gia = 150000, giacu, hienthmucsanpham, luotxem, anhien = anhien ?? true, id_c1, id_c2, image_nho = ten + ".png" });
        }

        [Fact]
        public void HomePageShowsTheSiteTitle()
        {
            Assert.Contains("<title>TalleRex - Thời trang nam nữ</title>", site.Page("/"));
        }

        [Fact]
        public void HomePageShowsBannersProductListsNewsSupportAndPolicy()
        {
            // Adds one visible banner for each kieu from 1 to 6.
            for (int kieu = 1; kieu <= 6; kieu++)
            {
                site.Insert("slideShow", new { images = "banner-" + kieu + ".png", link = "/banner-" + kieu, kieu, thutu = 1, anhien = true });
            }
            // Each list must open with the product just added, even though other tests' products
            // share the database.
            Product("Áo mới", hienthmucsanpham: 1);
            Product("Áo nổi bật", hienthmucsanpham: 2);
            Product("Áo giảm giá", giacu: 200000);
            // A view count far above any other product's, so this product leads the most-viewed
            // list.
            Product("Áo xem nhiều", luotxem: 1000000);
            site.Insert("tinmoi", new { ten = "Tin mùa hè" });
            site.Insert("camnang", new { ten = "Cách chọn size", anhien = true });
            site.Insert("dichvu", new { ten = "Đổi trả 30 ngày", anhien = true });
            string page = site.Page("/");
            for (int kieu = 1; kieu <= 6; kieu++)
            {
                Assert.Contains("<a href=\"/banner-" + kieu + "\"><img src=\"/image/banner-" + kieu + ".png\"", page);
            }
            Assert.Matches("Sản phẩm mới</h2>\\s*<ul>\\s*<li>\\s*<img src=\"/image/Áo mới.png\"", page);
            Assert.Matches("Sản phẩm nổi bật</h2>\\s*<ul>\\s*<li>\\s*<img src=\"/image/Áo nổi bật.png\"", page);
            // A product with giacu shows that old price struck through before the current one.
            Assert.Matches("<s>200000 đ</s>\\s*<span>150000 đ</span>", page);
            Assert.Matches("Sản phẩm xem nhiều</h3>\\s*<ul>\\s*<li>\\s*<img src=\"/image/Áo xem nhiều.png\"", page);
            Assert.Contains(">Tin mùa hè</a>", page);
            Assert.Contains(">Cách chọn size</a>", page);
            Assert.Contains(">Đổi trả 30 ngày</a>", page);
        }

        [Fact]
        public void HiddenProductIsNotOnTheHomePage()
        {
            // Hidden even though it is flagged for the new-products list.
            Product("Áo ẩn", hienthmucsanpham: 1, anhien: false);
            Assert.DoesNotContain("Áo ẩn", site.Page("/"));
        }

        [Fact]
        public void LayoutShowsMenusDownToTheirOpenLevelAndTheSearchBox()
        {
            // Builds a tree with open and closed levels. Đồ nam is open and holds Áo nam, which is
            // open with Áo thun nam under it. Đồ nam also holds Quần nam, which is closed with
            // Quần short under it. Phụ kiện is closed with Mũ under it.
            int nam = site.Insert("c1", new { ten = "Đồ nam", Link = "do-nam.html", anhien = true, danhmuccon = true });
            int ao = site.Insert("c2", new { id_c1 = nam, ten = "Áo nam", Link = "ao-nam.html", anhien = true, danhmuccon = true });
            site.Insert("c3", new { id_c1 = nam, id_c2 = ao, ten = "Áo thun nam", Link = "ao-thun-nam.html", anhien = true });
            int quan = site.Insert("c2", new { id_c1 = nam, ten = "Quần nam", Link = "quan-nam.html", anhien = true, danhmuccon = false });
            site.Insert("c3", new { id_c1 = nam, id_c2 = quan, ten = "Quần short", Link = "quan-short.html", anhien = true });
            int phuKien = site.Insert("c1", new { ten = "Phụ kiện", Link = "phu-kien.html", anhien = true, danhmuccon = false });
            site.Insert("c2", new { id_c1 = phuKien, ten = "Mũ", Link = "mu.html", anhien = true });
            // Every storefront page carries the layout; the contact page is used here.
            string page = site.Page("/Other/LienHe");
            // The third-level link under two open levels must appear exactly twice, while children
            // of closed categories never appear.
            Assert.Equal(2, page.Split("<a href=\"/ao-thun-nam.html\">Áo thun nam</a>").Length - 1);
            Assert.Contains("<a href=\"/phu-kien.html\">Phụ kiện</a>", page);
            Assert.DoesNotContain("mu.html", page);
            Assert.DoesNotContain("quan-short.html", page);
            // Search box options use the dm_id forms "c1_<id>" and "c2_<id>", with level 2
            // indented by "-- ".
            Assert.Contains("<option value=\"c1_" + nam + "\">Đồ nam</option>", page);
            Assert.Contains("<option value=\"c2_" + ao + "\">-- Áo nam</option>", page);
            // The layout's meta tags carry the same site title as og:title.
            Assert.Contains("<meta property=\"og:title\" content=\"TalleRex - Thời trang nam nữ\" />", site.Page("/Home/MasterPage"));
        }

        [Fact]
        public void SearchEndsOnThePageOfItsCategory()
        {
            int c1 = site.Insert("c1", new { ten = "Đồ nữ" }), c2 = site.Insert("c2", new { id_c1 = c1, ten = "Váy" });
            Product("Váy xòe kẻ", id_c1: c1, id_c2: c2);
            Product("Quần kẻ", id_c1: c1);
            Product("Áo kẻ");
            // dm_id picks the result page: "0" searches everything, "c1_<id>" one first-level
            // category, and "c2_<id>" one second-level category. The counts 3, 2 and 1 follow from
            // which ids each product carries.
            foreach (var (dm_id, action, found) in new[] { ("0", "Search_All", 3), ("c1_" + c1, "Search_C1", 2), ("c2_" + c2, "Search_C2", 1) })
            {
                // No name contains "vải", so each product must be found by its word "kẻ" alone.
                var response = site.Http.GetAsync("/Other/Search?search=" + Uri.EscapeDataString("vải kẻ") + "&dm_id=" + dm_id).Result;
                Assert.Equal("/Other/" + action, response.RequestMessage.RequestUri.AbsolutePath);
                string page = Site.Text(response);
                Assert.Equal(found, new[] { "Váy xòe kẻ", "Quần kẻ", "Áo kẻ" }.Count(ten => page.Contains("<b>" + ten + "</b>")));
                // An empty search box finds nothing, on the same page.
                response = site.Http.GetAsync("/Other/Search?search=&dm_id=" + dm_id).Result;
                Assert.True(response.IsSuccessStatusCode);
                Assert.Equal("/Other/" + action, response.RequestMessage.RequestUri.AbsolutePath);
                Assert.DoesNotContain("kẻ</b>", Site.Text(response));
            }
        }

        [Fact]
        public void SearchResultsCome36APageAndPagingKeepsTheSearch()
        {
            // 37 matches at 36 a page make two pages: 36 results on page 1 and 1 on page 2.
            for (int i = 0; i < 37; i++)
            {
                Product("Khăn lụa " + i);
            }
            string first = site.Page("/Other/Search_All?search=lụa");
            Assert.Equal(36, first.Split("<b>Khăn lụa").Length - 1);
            // The paging link keeps the search term, percent-encoded, and asks for page 2.
            Assert.Contains("<a href=\"?search=l%e1%bb%a5a&page=2\">Trang sau</a>", first);
            string second = site.Page("/Other/Search_All?search=lụa&page=2");
            Assert.Equal(1, second.Split("<b>Khăn lụa").Length - 1);
            Assert.Contains("<a href=\"?search=l%e1%bb%a5a&page=1\">Trang trước</a>", second);
        }

        [Fact]
        public void NewsListAndDetailWithTheOtherNews()
        {
            int older = site.Insert("tinmoi", new { ten = "Bộ sưu tập thu", noidung = "<p>Áo khoác</p>" });
            int newer = site.Insert("tinmoi", new { ten = "Khai trương cửa hàng" });
            // Line endings are removed so the pattern's "." can span the list; the newer item must
            // come first.
            Assert.Matches("TinTucChiTiet/" + newer + "\">.*Khai trương cửa hàng</a>.*TinTucChiTiet/" + older + "\"", site.Page("/Other/TinTuc").ReplaceLineEndings(""));
            string detail = site.Page("/Other/TinTucChiTiet/" + older);
            Assert.Contains("<h2>Bộ sưu tập thu</h2>", detail);
            Assert.Contains("<p>Áo khoác</p>", detail);
            Assert.Contains("<a href=\"/Other/TinTucChiTiet/" + newer + "\">Khai trương cửa hàng</a>", detail);
            // An unknown id still answers 200 but shows no article.
            Assert.DoesNotContain("<h2>", site.Page("/Other/TinTucChiTiet/99999"));
        }

        [Fact]
        public void SupportAndPolicyPagesListTheirVisibleItems()
        {
            int hoTro = site.Insert("camnang", new { ten = "Hướng dẫn đặt hàng", noidung = "Chọn size", anhien = true });
            // A hidden support page must stay off the list.
            site.Insert("camnang", new { ten = "Bài ẩn", anhien = false });
            int chinhSach = site.Insert("dichvu", new { ten = "Bảo mật", noidung = "Không chia sẻ", anhien = true });
            string list = site.Page("/Other/HoTro");
            Assert.Contains("<a href=\"/Other/HoTroChiTiet/" + hoTro + "\">Hướng dẫn đặt hàng</a>", list);
            Assert.DoesNotContain("Bài ẩn", list);
            Assert.Matches("<h2>Hướng dẫn đặt hàng</h2>\\s*Chọn size", site.Page("/Other/HoTroChiTiet/" + hoTro));
            Assert.Contains("<a href=\"/Other/ChinhSachChiTiet/" + chinhSach + "\">Bảo mật</a>", site.Page("/Other/ChinhSach"));
            Assert.Matches("<h2>Bảo mật</h2>\\s*Không chia sẻ", site.Page("/Other/ChinhSachChiTiet/" + chinhSach));
        }

        [Fact]
        public void ContactPageAndUnknownUrlsShowTheNotFoundPage()
        {
            Assert.Contains("<h2>Liên hệ</h2>", site.Page("/Other/LienHe"));
            var response = site.Http.GetAsync("/Khong/CoTrangNay").Result;
            // An unknown controller is redirected to the not-found page.
            Assert.Equal("/Other/Error_404", response.RequestMessage.RequestUri.AbsolutePath);
            Assert.Contains("Không tìm thấy trang", Site.Text(response));
        }
    }
}
