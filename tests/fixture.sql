-- One transaction of member 7: two product lines, a voucher line and a payment line.
INSERT INTO members VALUES (7, 'Somchai', 'Jaidee');
INSERT INTO documenttype VALUES (3, 1, 2, 'RP'), (3, 1, 1, 'XX');
INSERT INTO products VALUES (11, 'P011', 'Mug <big>'), (12, 'P012', 'Pen');
INSERT INTO voucherdetail VALUES (5, 'Gift Voucher');
INSERT INTO PayType VALUES (4, 'Cash');
INSERT INTO redeempointordertransaction VALUES (100, 2, 1, 3, 7, 2016, 1, 12, '2016-01-29 10:30:00', 'Front desk');
INSERT INTO redeempointorderdetail
  (TransactionID, ComputerID, IsCreateVoucherCoupon, ProductID, VoucherTypeID, CreateVoucherNo, Amount, PointPerUnit, TotalPoint, PaymentAmount, PointPerPaymentAmount) VALUES
  (100, 2, 0, 11, NULL, NULL, 2, 50, 100, NULL, NULL),
  (100, 2, 0, 12, NULL, NULL, 3, 10.5, 31.5, NULL, NULL),
  (100, 2, 1, NULL, 5, 'V0001', 1, 200, 200, NULL, NULL),
  (100, 2, 2, NULL, 4, 'C01', 40, 0, 40, 250, 100);
