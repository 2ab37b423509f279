-- The shop's database (SQLite). The start script makes App_Data/TalleRex.db from this file when it is absent.
CREATE TABLE c1 (id_c1 INTEGER PRIMARY KEY AUTOINCREMENT, ten text, thutu int, anhien bit, title text, descriptions text, keywords text, Link text, danhmuccon bit, mota text);
CREATE TABLE c2 (id_c2 INTEGER PRIMARY KEY AUTOINCREMENT, id_c1 int, ten text, thutu int, anhien bit, title text, descriptions text, keywords text, Link text, danhmuccon bit, mota text);
CREATE TABLE c3 (id_c3 INTEGER PRIMARY KEY AUTOINCREMENT, id_c1 int, id_c2 int, ten text, thutu int, anhien bit, title text, descriptions text, keywords text, Link text, mota text);
CREATE TABLE c4 (id_c4 INTEGER PRIMARY KEY AUTOINCREMENT, id_c1 int, id_c2 int, id_c3 int, ten text, gia float, giacu float, thutu int, anhien bit, title text, descriptions text, keywords text,
  hienthmucsanpham int, tinhtrang_hetconhang int, masp text, Link text, luotxem int, image_nho text, image_lon text, mota text, noidung text, votes int, data_rateit_value float);
CREATE TABLE slideShow (id INTEGER PRIMARY KEY AUTOINCREMENT, images text, link text, kieu int, thutu int, anhien bit);
CREATE TABLE linh_tinh (id INTEGER PRIMARY KEY AUTOINCREMENT, title text, description text, keywords text, noi_dung text);
CREATE TABLE camnang (id INTEGER PRIMARY KEY AUTOINCREMENT, ten text, noidung text, thutu int, anhien bit);
CREATE TABLE dichvu (id INTEGER PRIMARY KEY AUTOINCREMENT, ten text, noidung text, thutu int, anhien bit);
CREATE TABLE tinmoi (id INTEGER PRIMARY KEY AUTOINCREMENT, ten text, images text, noidung text);
CREATE TABLE khachhang (id INTEGER PRIMARY KEY AUTOINCREMENT, id_donhang int, ten_khach_hang text, dien_thoai text, dia_chi text, email text, yeu_cau text,
  tonggiatridonhang float, hinhthucthanhtoan text, hinhthucvanchuyen text, thoi_gian_dat_hang_giao_hang text, tinh_trang_don_hang text);
CREATE TABLE donhang (id INTEGER PRIMARY KEY AUTOINCREMENT, id_donhang int, ten text, images text, soluong int, size text, gia int, tonggia int);
-- The site settings that every storefront page reads.
INSERT INTO linh_tinh (id, title, description, keywords, noi_dung) VALUES (27, 'TalleRex - Thời trang nam nữ',
  'TalleRex: quần áo nam nữ, giao hàng toàn quốc.', 'thời trang, quần áo, áo sơ mi, quần jean', '<meta name="robots" content="index, follow" />');
