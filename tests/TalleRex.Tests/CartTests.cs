/*
 * Posts checkout forms straight to the order action, shaped the way the cart page sends them. It
 * then checks what is saved in khachhang and donhang and where the redirects end. One test shows
 * that saved prices and totals come from the catalogue, not from the cart's fields, and that two
 * identical orders get separate ids. The other shows that an empty cart saves nothing.
 */
using Xunit;

namespace TalleRex.Tests
{
    [Collection("site")]
    public class CartTests(Site site)
    {
        /// <summary>
        /// Posts URL-encoded fields without fetching a page first, so no anti-forgery token is
        /// sent. The client follows redirects, and RequestUri shows the last page reached.
        /// </summary>
        HttpResponseMessage Order(Dictionary<string, string> fields)
        {
            return site.Http.PostAsync("/Cart/XuLyGioHang_1f9ba3b35db247cdbaddd10ddf0286ca", new FormUrlEncodedContent(fields)).Result;
        }

        [Fact]
        public void OrdersOfTwoItemsSaveTheCustomerAndBothLinesAtCataloguePricesEachUnderItsOwnId()
        {
            // Both products cost 150000 in the catalogue.
            int ao = site.Insert("c4", new { ten = "Áo thun", gia = 150000 }), quan = site.Insert("c4", new { ten = "Quần jean", gia = 150000 });
            // Both carts were filled while the shirt cost 120000, and are sent in the same second.
            foreach (string khach in new[] { "Nguyễn Văn An", "Trần Thị Bình" })
            {
                var response = Order(new()
                {
                    ["itemCount"] = "2", ["cartid"] = "1765000001", ["subtotal"] = "390000",
                    ["ten_khach_hang"] = khach, ["dien_thoai"] = "0901234567", ["dia_chi"] = "Hà Nội", ["email"] = "an@example.com",
                    ["yeu_cau"] = "", ["hinh_thuc_thanh_toan"] = "Thanh toán khi nhận hàng", ["hinh_thuc_van_chuyen"] = "Giao hàng nhanh",
                    ["item_id_1"] = ao.ToString(), ["item_name_1"] = "Áo thun", ["item_image_1"] = "ao-thun.png", ["item_quantity_1"] = "2",
                    ["item_size_1"] = "M", ["item_price_1"] = "120000", ["item_total_1"] = "240000",
                    ["item_id_2"] = quan.ToString(), ["item_name_2"] = "Quần jean", ["item_image_2"] = "quan.png", ["item_quantity_2"] = "1",
                    ["item_size_2"] = "XL", ["item_price_2"] = "150000", ["item_total_2"] = "150000",
                });
                Assert.Equal("/success.html", response.RequestMessage.RequestUri.AbsolutePath);
                Assert.Contains("Cảm ơn", Site.Text(response));
                // Exactly one customer row must carry each order id, which proves the two orders
                // did not share one.
                object id = site.Sql("SELECT id_donhang FROM khachhang WHERE ten_khach_hang = $0", khach);
                Assert.Equal(1L, site.Sql("SELECT count(*) FROM khachhang WHERE id_donhang = $0", id));
                Assert.Equal(450000.0, site.Sql("SELECT tonggiatridonhang FROM khachhang WHERE id_donhang = $0", id));
                // Lines come back in insert order at catalogue prices: 2 × 150000 = 300000 for the
                // shirt, not the cart's 240000.
                Assert.Equal("Áo thun 2 M 150000 300000, Quần jean 1 XL 150000 150000", site.Sql(
                    "SELECT group_concat(ten || ' ' || soluong || ' ' || size || ' ' || gia || ' ' || tonggia, ', ') FROM (SELECT * FROM donhang WHERE id_donhang = $0 ORDER BY id)", id));
            }
        }

        [Fact]
        public void OrderWithoutItemsSavesNothingAndEndsOnTheCart()
        {
            // Counted first, since other tests add customers to the shared database.
            object customers = site.Sql("SELECT count(*) FROM khachhang");
            var response = Order(new() { ["itemCount"] = "0", ["cartid"] = "1765000002", ["ten_khach_hang"] = "Trống" });
            Assert.True(response.IsSuccessStatusCode);
            // An order with itemCount 0 is sent back to the cart page instead of success.html.
            Assert.Equal("/Cart/", response.RequestMessage.RequestUri.AbsolutePath);
            Assert.Contains("id=\"dat_hang\"", Site.Text(response));
            Assert.Equal(customers, site.Sql("SELECT count(*) FROM khachhang"));
        }
    }
}
