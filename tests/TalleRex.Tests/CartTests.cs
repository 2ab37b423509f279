using Xunit;

namespace TalleRex.Tests
{
    [Collection("site")]
    public class CartTests(Site site)
    {
        HttpResponseMessage Order(Dictionary<string, string> fields)
        {
            return site.Http.PostAsync("/Cart/XuLyGioHang_1f9ba3b35db247cdbaddd10ddf0286ca", new FormUrlEncodedContent(fields)).Result;
        }

        [Fact]
        public void OrderOfTwoItemsSavesTheCustomerAndBothLines()
        {
            var response = Order(new()
            {
                ["itemCount"] = "2", ["cartid"] = "1765000001", ["subtotal"] = "450000",
                ["ten_khach_hang"] = "Nguyễn Văn An", ["dien_thoai"] = "0901234567", ["dia_chi"] = "Hà Nội", ["email"] = "an@example.com",
                ["yeu_cau"] = "", ["hinh_thuc_thanh_toan"] = "Thanh toán khi nhận hàng", ["hinh_thuc_van_chuyen"] = "Giao hàng nhanh",
                ["item_name_1"] = "Áo thun", ["item_image_1"] = "ao-thun.png", ["item_quantity_1"] = "2", ["item_size_1"] = "M",
                ["item_price_1"] = "150000", ["item_total_1"] = "300000",
                ["item_name_2"] = "Quần jean", ["item_image_2"] = "quan.png", ["item_quantity_2"] = "1", ["item_size_2"] = "XL",
                ["item_price_2"] = "150000", ["item_total_2"] = "150000",
            });
            Assert.Equal("/success.html", response.RequestMessage.RequestUri.AbsolutePath);
            Assert.Contains("Cảm ơn", Site.Text(response));
            Assert.Equal("Nguyễn Văn An|450000.0", site.Sql("SELECT ten_khach_hang || '|' || tonggiatridonhang FROM khachhang WHERE id_donhang = $0", 1765000001));
            Assert.Equal("Áo thun 2 M 300000, Quần jean 1 XL 150000", site.Sql(
                "SELECT group_concat(ten || ' ' || soluong || ' ' || size || ' ' || tonggia, ', ') FROM (SELECT * FROM donhang WHERE id_donhang = $0 ORDER BY id)", 1765000001));
        }

        [Fact]
        public void OrderWithoutItemsSavesNothingAndEndsOnTheCart()
        {
            object customers = site.Sql("SELECT count(*) FROM khachhang");
            var response = Order(new() { ["itemCount"] = "0", ["cartid"] = "1765000002", ["ten_khach_hang"] = "Trống" });
            Assert.True(response.IsSuccessStatusCode);
            Assert.Equal("/Cart/", response.RequestMessage.RequestUri.AbsolutePath);
            Assert.Contains("id=\"dat_hang\"", Site.Text(response));
            Assert.Equal(customers, site.Sql("SELECT count(*) FROM khachhang"));
        }
    }
}
