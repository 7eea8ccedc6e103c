-- simpleBlog: tables read off the SQL of the code (T-SQL, SQL Server)

CREATE TABLE categories (
    id INT IDENTITY(1,1) PRIMARY KEY,
    title NVARCHAR(100) NOT NULL
)
GO

CREATE TABLE posts (
    id INT IDENTITY(1,1) PRIMARY KEY,
    alias NVARCHAR(255) NOT NULL,
    title NVARCHAR(255) NOT NULL,
    subtitle NTEXT NULL,
    text NTEXT NULL,
    inserted DATETIME DEFAULT GETDATE(),
    active BIT DEFAULT 1,
    id_category INT NULL,
    id_author NVARCHAR(256) NULL,
    hits INT DEFAULT 0,
    hardcore BIT DEFAULT 0,
    lifestyle BIT DEFAULT 0
)
GO

CREATE TABLE tags (
    id INT IDENTITY(1,1) PRIMARY KEY,
    title NVARCHAR(100) NOT NULL
)
GO

CREATE TABLE post_tags (
    id_post INT NOT NULL,
    id_tag INT NOT NULL
)
GO

CREATE TABLE post_ratings (
    id_post INT NOT NULL,
    rating INT NOT NULL
)
GO

CREATE TABLE comments (
    id INT IDENTITY(1,1) PRIMARY KEY,
    id_post INT NOT NULL,
    name NVARCHAR(100) NULL,
    email NVARCHAR(255) NULL,
    text NTEXT NULL,
    ip NVARCHAR(50) NULL,
    inserted DATETIME DEFAULT GETDATE()
)
GO

CREATE TABLE pages (
    id INT IDENTITY(1,1) PRIMARY KEY,
    alias NVARCHAR(255) NOT NULL,
    title NVARCHAR(255) NOT NULL,
    text NTEXT NULL,
    weight INT DEFAULT 0
)
GO

CREATE TABLE link_categories (
    id INT IDENTITY(1,1) PRIMARY KEY,
    title NVARCHAR(100) NOT NULL
)
GO

CREATE TABLE links (
    id INT IDENTITY(1,1) PRIMARY KEY,
    id_link_category INT NULL,
    title NVARCHAR(255) NOT NULL,
    link NVARCHAR(500) NOT NULL
)
GO

CREATE TABLE topic (
    id INT IDENTITY(1,1) PRIMARY KEY,
    title NVARCHAR(255) NOT NULL
)
GO

CREATE TABLE forum_post (
    id INT IDENTITY(1,1) PRIMARY KEY,
    id_topic INT NULL,
    name NVARCHAR(100) NULL,
    email NVARCHAR(255) NULL,
    text NTEXT NULL,
    inserted DATETIME DEFAULT GETDATE()
)
GO

CREATE TABLE tb_img (
    idimg INT IDENTITY(1,1) PRIMARY KEY,
    img IMAGE NULL,
    filename NVARCHAR(255) NULL
)
GO

-- one row: the blog's settings (Admin/Settings.aspx)
CREATE TABLE settings (
    id INT IDENTITY(1,1) PRIMARY KEY,
    title NVARCHAR(255) NULL,
    motto NVARCHAR(255) NULL,
    email NVARCHAR(255) NULL
)
GO

-- image upload (Admin/WebForm6.aspx: SqlHelper.ExecuteNonQuery(cs, "sp_img", data, filename))
CREATE PROCEDURE sp_img @img IMAGE, @filename NVARCHAR(255) AS INSERT INTO tb_img (img, filename) VALUES (@img, @filename)
GO
