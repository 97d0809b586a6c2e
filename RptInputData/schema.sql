-- 報送原始資料維護: the tables the program reads and writes (SQL Server and the SQLite stand-in take this form).
CREATE TABLE tsbApply (
    tsbYear int NOT NULL,
    tsbApplyNo int NOT NULL,
    tsbApplyWordNum nvarchar(50) NULL,
    tsbBgtYear int NULL,
    tsbPlanCode nvarchar(20) NULL,
    tsbTrustSubsidyName nvarchar(200) NULL,
    tsbWorkUnitNo nvarchar(10) NULL,
    tsbWorkUserNo nvarchar(10) NULL,
    PRIMARY KEY (tsbYear, tsbApplyNo)
);
CREATE TABLE tsbDecide (
    tsbYear int NOT NULL,
    tsbApplyNo int NOT NULL,
    tsbDecideNo int NOT NULL,
    tsbDecideDate datetime NULL,
    PRIMARY KEY (tsbYear, tsbApplyNo, tsbDecideNo)
);
CREATE TABLE tsbDecideDtl (
    tsbYear int NOT NULL,
    tsbApplyNo int NOT NULL,
    tsbApplySeq int NOT NULL,
    tsbDecideNo int NOT NULL,
    tsbDecideSeq int NOT NULL,
    tsbPlanCode nvarchar(20) NULL,
    tsbOutlayCode nvarchar(20) NULL,
    tsbPayeeNo nvarchar(20) NULL,
    tsbPayeeName nvarchar(100) NULL,
    tsbMoney decimal(18, 0) NULL,
    tsbCaseKind char(1) NULL,
    PRIMARY KEY (tsbYear, tsbApplyNo, tsbApplySeq, tsbDecideNo, tsbDecideSeq)
);
CREATE TABLE tsbRptInputDataM (
    tsbYear int NOT NULL,
    tsbApplyNo int NOT NULL,
    tsbApplySeq int NOT NULL,
    tsbDecideNo int NOT NULL,
    tsbDecideSeq int NOT NULL,
    tsbOtherNumTot int NULL,
    tsbSelfNum int NULL,
    tsbPeriodStart datetime NULL,
    tsbPeriodEnd datetime NULL,
    tsbExpFinishDate datetime NULL,
    tsbRealFinishDate datetime NULL,
    tsbStartDate datetime NULL,
    tsbEndDate datetime NULL,
    PRIMARY KEY (tsbYear, tsbApplyNo, tsbApplySeq, tsbDecideNo, tsbDecideSeq)
);
CREATE TABLE tsbRptInputDataDtl (
    tsbYear int NOT NULL,
    tsbApplyNo int NOT NULL,
    tsbApplySeq int NOT NULL,
    tsbDecideNo int NOT NULL,
    tsbDecideSeq int NOT NULL,
    tsbShareOrgName nvarchar(100) NOT NULL,
    tsbOtherNum int NULL,
    PRIMARY KEY (tsbYear, tsbApplyNo, tsbApplySeq, tsbDecideNo, tsbDecideSeq, tsbShareOrgName)
);
CREATE TABLE codPlanCode (
    codCodeVer int NOT NULL,
    plnPlanCode nvarchar(20) NOT NULL,
    plnPlanName nvarchar(100) NULL,
    plnLevel int NULL,
    plnLevelEnd int NULL,
    PRIMARY KEY (codCodeVer, plnPlanCode)
);
CREATE TABLE codOutlayCode (
    codCodeVer int NOT NULL,
    oulOutlayCode nvarchar(20) NOT NULL,
    oulOutlayName nvarchar(100) NULL,
    PRIMARY KEY (codCodeVer, oulOutlayCode)
);
CREATE TABLE tsbPayee (
    tsbPayeeNo nvarchar(20) NOT NULL PRIMARY KEY,
    tsbPayeeKind char(1) NULL
);
CREATE TABLE codDepartName (
    dptCode nvarchar(10) NOT NULL PRIMARY KEY,
    dptName nvarchar(100) NULL
);
CREATE TABLE SYSROLELIMITM (
    PK_RoleNo nvarchar(20) NOT NULL,
    PK_MnuNo nvarchar(20) NOT NULL,
    mnuMode nvarchar(100) NULL,
    PRIMARY KEY (PK_RoleNo, PK_MnuNo)
);
