-- Sample data for trying the page and for the tests: sign in as admin / admin888.
DELETE FROM ZL_UserProduct; DELETE FROM ZL_User; DELETE FROM ZL_UserStoreTable; DELETE FROM ZL_Content;
DELETE FROM ZL_Node; DELETE FROM ZL_Model; DELETE FROM ZL_Admin; DELETE FROM sqlite_sequence;
INSERT INTO ZL_Admin VALUES ('admin', 'admin888', 'ContentManage,StoreStyleAdd'), ('editor', 'editor888', 'ContentManage');
INSERT INTO ZL_Model VALUES (1, '商品'), (2, '团购商品');
INSERT INTO ZL_Node VALUES (1, '数码', '1,2'), (2, '图书', '1');
INSERT INTO ZL_User VALUES (1, 'zhang'), (2, 'O''Neil');
INSERT INTO ZL_UserStoreTable VALUES (1, '张记小店'), (2, 'Neil Shop');
INSERT INTO ZL_Content VALUES (7, '张记店铺', 'zhang', 'ZL_Store_Reg'), (8, 'O''Neil店铺', 'O''Neil', 'ZL_Store_Reg'), (9, '一篇文章', 'zhang', 'ZL_C_Article');
INSERT INTO ZL_UserProduct (ID, NodeID, UserID, ProductName, Intro, BarCode, Pic, Price, BuyType, OnSale, IsHot, IsNew, IsBest, IsAudit, Special, Preset, Wholesale, Sold, Stock, StockDown) VALUES
 (1, 1, 1, 'Phone X', 'a smart phone', 'BC001', 'phone.JPG', 12, 1, 1, 1, 0, 0, 1, 0, 0, 1, 5, 5, 5),
 (2, 1, 2, 'Phone Case', 'leather case', 'BC002', '', 3.456, 2, 0, 0, 1, 1, 0, 1, 1, 0, 3, 6, 5),
 (3, 1, 1, 'Charger', 'fast phone charger', 'BC003', 'http://img.example/c.png', 12.5, 0, 1, 2, 0, 0, 2, 1, 0, 1, 0, 0, 0),
 (4, 2, 1, 'Phone Book', 'a book', 'BC004', 'doc.txt', 8, 0, 1, 0, 0, 0, 1, 0, 0, 0, 2, 9, 1);
