-- Schema of the MySQL database sem8 that AutoSetPrice.asprice.UpdateHistory reads
-- (tables and columns as the code reads them). Load it with: mysql sem8 < sem8.sql
SET NAMES utf8mb4;

CREATE TABLE IF NOT EXISTS t_campaign (
  id       INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  realid   BIGINT NOT NULL,
  KEY ix_campaign_realid (realid)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS t_group (
  id       INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  realid   BIGINT NOT NULL,
  KEY ix_group_realid (realid)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS t_keyword (
  id         INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  name       VARCHAR(255) NOT NULL,
  campaignid INT NOT NULL,
  groupid    INT NOT NULL,
  realid     BIGINT NOT NULL,
  KEY ix_keyword_realid (realid)
) DEFAULT CHARSET=utf8mb4;

-- Price history, one table a month: t_historyprice_{yyyy}_{M} (month without a leading zero),
-- each made LIKE this one. This month's and last month's are made below; a new month's is
-- made the same way: CREATE TABLE IF NOT EXISTS t_historyprice_2027_1 LIKE t_historyprice;
CREATE TABLE IF NOT EXISTS t_historyprice (
  id           INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  username     VARCHAR(100) NOT NULL,
  searchengine INT NOT NULL,
  areaid       INT NOT NULL,
  pos          INT NOT NULL,
  oldprc       DECIMAL(10,2) NOT NULL,
  sdate        DATETIME NOT NULL,
  planid       BIGINT NOT NULL,
  unitid       BIGINT NOT NULL,
  keyid        BIGINT NOT NULL,
  reason       VARCHAR(50) NOT NULL,
  KEY ix_historyprice_sdate (sdate)
) DEFAULT CHARSET=utf8mb4;

EXECUTE IMMEDIATE CONCAT('CREATE TABLE IF NOT EXISTS t_historyprice_', YEAR(NOW()), '_', MONTH(NOW()), ' LIKE t_historyprice');
EXECUTE IMMEDIATE CONCAT('CREATE TABLE IF NOT EXISTS t_historyprice_', YEAR(NOW() - INTERVAL 1 MONTH), '_', MONTH(NOW() - INTERVAL 1 MONTH), ' LIKE t_historyprice');
