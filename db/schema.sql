-- The tables that ReportPoints/MemberPointDetail.aspx reads, with the columns that it names.
CREATE TABLE redeempointordertransaction (
  TransactionID INT NOT NULL,
  ComputerID INT NOT NULL,
  ShopID INT NOT NULL,
  DocType INT,
  MemberID INT,
  ReceiptYear INT,
  ReceiptMonth INT,
  ReceiptID INT,
  RedeemDate DATETIME,
  RedeemNote VARCHAR(255),
  PRIMARY KEY (TransactionID, ComputerID, ShopID)
);

-- IsCreateVoucherCoupon: 0 a product line, 1 a voucher line, 2 a payment line.
CREATE TABLE redeempointorderdetail (
  TransactionID INT NOT NULL,
  ComputerID INT NOT NULL,
  IsCreateVoucherCoupon INT NOT NULL,
  ProductID INT,
  VoucherTypeID INT,
  CreateVoucherNo VARCHAR(50),
  Amount DECIMAL(18,2),
  PointPerUnit DECIMAL(18,2),
  TotalPoint DECIMAL(18,2),
  PaymentAmount DECIMAL(18,2),
  PointPerPaymentAmount DECIMAL(18,2)
);

CREATE TABLE products (
  ProductID INT PRIMARY KEY,
  ProductCode VARCHAR(50),
  ProductName VARCHAR(255)
);

CREATE TABLE voucherdetail (
  VoucherTypeID INT PRIMARY KEY,
  VoucherTypeName VARCHAR(255)
);

CREATE TABLE PayType (
  TypeID INT PRIMARY KEY,
  DisplayName VARCHAR(255)
);

CREATE TABLE documenttype (
  DocumentTypeID INT NOT NULL,
  ShopID INT NOT NULL,
  LangID INT NOT NULL,
  DocumentTypeHeader VARCHAR(20),
  PRIMARY KEY (DocumentTypeID, ShopID, LangID)
);

CREATE TABLE members (
  MemberID INT PRIMARY KEY,
  MemberFirstName VARCHAR(100),
  MemberLastName VARCHAR(100)
);
