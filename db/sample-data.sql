-- simpleBlog: sample data for a fresh database (ids follow the order of the INSERTs)

-- categories
INSERT INTO categories (title) VALUES (N'Novinky')
INSERT INTO categories (title) VALUES (N'Návody')
INSERT INTO categories (title) VALUES (N'Recenzie')
INSERT INTO categories (title) VALUES (N'Zo života')
GO

-- tags
INSERT INTO tags (title) VALUES (N'windows')
INSERT INTO tags (title) VALUES (N'tipy')
INSERT INTO tags (title) VALUES (N'bezpečnosť')
INSERT INTO tags (title) VALUES (N'hardvér')
INSERT INTO tags (title) VALUES (N'cestovanie')
INSERT INTO tags (title) VALUES (N'hry')
GO

-- posts
INSERT INTO posts (alias, title, subtitle, text, inserted, active, id_category, id_author, hits, hardcore, lifestyle)
VALUES (N'vitajte-na-blogu', N'Vitajte na blogu', N'Prvý článok nového blogu.', N'<p>Vitajte na našom blogu o operačnom systéme Windows. Budeme tu písať novinky, návody aj postrehy zo života.</p>', '2025-02-14 09:30:00', 1, 1, N'Admin', 42, 0, 0)
INSERT INTO posts (alias, title, subtitle, text, inserted, active, id_category, id_author, hits, hardcore, lifestyle)
VALUES (N'ako-vycistit-disk-c', N'Ako vyčistiť disk C:', N'Uvoľnite miesto na systémovom disku.', N'<p>Nástroj Čistenie disku odstráni dočasné súbory, staré aktualizácie a obsah koša.</p><p>Spustíte ho príkazom <code>cleanmgr</code>.</p>', '2025-03-22 18:15:00', 1, 2, N'Peter', 128, 1, 0)
INSERT INTO posts (alias, title, subtitle, text, inserted, active, id_category, id_author, hits, hardcore, lifestyle)
VALUES (N'windows-na-cestach', N'Windows na cestách', N'Notebook v kufri a čo s ním.', N'<p>Pár rád, ako šetriť batériu a mať dáta v bezpečí aj na dovolenke.</p>', '2025-05-06 20:00:00', 1, 4, N'Peter', 35, 0, 1)
INSERT INTO posts (alias, title, subtitle, text, inserted, active, id_category, id_author, hits, hardcore, lifestyle)
VALUES (N'recenzia-novy-notebook', N'Recenzia: nový notebook', N'Ako sa darí Windows na novom železe.', N'<p>Rýchly disk, tichý chod a výdrž na celý pracovný deň. Hodnotíme výkon aj displej.</p>', '2025-07-19 10:45:00', 1, 3, N'Admin', 77, 1, 0)
INSERT INTO posts (alias, title, subtitle, text, inserted, active, id_category, id_author, hits, hardcore, lifestyle)
VALUES (N'bezpecne-hesla-v-praxi', N'Bezpečné heslá v praxi', N'Dlhé heslo je lepšie ako zložité.', N'<p>Použite správcu hesiel a všade, kde sa dá, zapnite dvojfázové overenie.</p>', '2025-09-03 08:20:00', 1, 2, N'Admin', 93, 1, 0)
INSERT INTO posts (alias, title, subtitle, text, inserted, active, id_category, id_author, hits, hardcore, lifestyle)
VALUES (N'hry-cez-zimne-vecery', N'Hry cez zimné večery', N'Niekoľko tipov na pohodové hranie.', N'<p>Krátky výber hier, ktoré pobežia aj na staršom počítači.</p>', '2025-11-28 16:40:00', 1, 4, N'Peter', 51, 0, 1)
INSERT INTO posts (alias, title, subtitle, text, inserted, active, id_category, id_author, hits, hardcore, lifestyle)
VALUES (N'co-prinesie-rok-2026', N'Čo prinesie rok 2026', N'Výhľad na nový rok.', N'<p>Nové verzie, nové funkcie a koniec podpory starších systémov.</p>', '2026-01-12 12:36:00', 1, 1, N'Admin', 64, 0, 0)
INSERT INTO posts (alias, title, subtitle, text, inserted, active, id_category, id_author, hits, hardcore, lifestyle)
VALUES (N'zalohovanie-bez-starosti', N'Zálohovanie bez starostí', N'Zálohy, ktoré sa robia samy.', N'<p>Nastavte si História súborov a pravidelnú zálohu na externý disk.</p>', '2026-03-04 19:05:00', 1, 2, N'Peter', 88, 1, 0)
INSERT INTO posts (alias, title, subtitle, text, inserted, active, id_category, id_author, hits, hardcore, lifestyle)
VALUES (N'pracovny-stol-a-pohodlie', N'Pracovný stôl & pohodlie', N'Monitor, stolička a svetlo.', N'<p>Dobre nastavené pracovné miesto šetrí chrbát aj oči.</p>', '2026-04-30 12:36:00', 1, 4, N'Admin', 27, 0, 1)
INSERT INTO posts (alias, title, subtitle, text, inserted, active, id_category, id_author, hits, hardcore, lifestyle)
VALUES (N'aktualizacie-ovladacov', N'Aktualizácie ovládačov', N'Kedy áno a kedy radšej nie.', N'<p>Ovládače grafickej karty aktualizujte, ostatné len pri problémoch.</p>', '2026-06-02 21:10:00', 1, 2, N'Peter', 19, 1, 0)
INSERT INTO posts (alias, title, subtitle, text, inserted, active, id_category, id_author, hits, hardcore, lifestyle)
VALUES (N'rozpracovany-clanok', N'Rozpracovaný článok', N'Tento článok ešte nie je zverejnený.', N'<p>Koncept, ktorý čaká na dokončenie.</p>', '2026-06-17 07:50:00', 0, 1, N'Admin', 0, 0, 0)
GO

-- post_tags (windows 9, tipy 7, bezpečnosť 5, hardvér 3, cestovanie 2, hry 1: all size classes of the tag cloud)
INSERT INTO post_tags (id_post, id_tag) VALUES (1, 1)
INSERT INTO post_tags (id_post, id_tag) VALUES (2, 1)
INSERT INTO post_tags (id_post, id_tag) VALUES (2, 2)
INSERT INTO post_tags (id_post, id_tag) VALUES (2, 3)
INSERT INTO post_tags (id_post, id_tag) VALUES (3, 1)
INSERT INTO post_tags (id_post, id_tag) VALUES (3, 2)
INSERT INTO post_tags (id_post, id_tag) VALUES (3, 5)
INSERT INTO post_tags (id_post, id_tag) VALUES (4, 1)
INSERT INTO post_tags (id_post, id_tag) VALUES (4, 4)
INSERT INTO post_tags (id_post, id_tag) VALUES (5, 1)
INSERT INTO post_tags (id_post, id_tag) VALUES (5, 2)
INSERT INTO post_tags (id_post, id_tag) VALUES (5, 3)
INSERT INTO post_tags (id_post, id_tag) VALUES (6, 2)
INSERT INTO post_tags (id_post, id_tag) VALUES (6, 6)
INSERT INTO post_tags (id_post, id_tag) VALUES (7, 1)
INSERT INTO post_tags (id_post, id_tag) VALUES (7, 3)
INSERT INTO post_tags (id_post, id_tag) VALUES (8, 1)
INSERT INTO post_tags (id_post, id_tag) VALUES (8, 2)
INSERT INTO post_tags (id_post, id_tag) VALUES (8, 3)
INSERT INTO post_tags (id_post, id_tag) VALUES (9, 2)
INSERT INTO post_tags (id_post, id_tag) VALUES (9, 4)
INSERT INTO post_tags (id_post, id_tag) VALUES (9, 5)
INSERT INTO post_tags (id_post, id_tag) VALUES (10, 1)
INSERT INTO post_tags (id_post, id_tag) VALUES (10, 2)
INSERT INTO post_tags (id_post, id_tag) VALUES (10, 3)
INSERT INTO post_tags (id_post, id_tag) VALUES (10, 4)
INSERT INTO post_tags (id_post, id_tag) VALUES (11, 1)
GO

-- post_ratings
INSERT INTO post_ratings (id_post, rating) VALUES (1, 5)
INSERT INTO post_ratings (id_post, rating) VALUES (1, 4)
INSERT INTO post_ratings (id_post, rating) VALUES (2, 5)
INSERT INTO post_ratings (id_post, rating) VALUES (2, 5)
INSERT INTO post_ratings (id_post, rating) VALUES (2, 4)
INSERT INTO post_ratings (id_post, rating) VALUES (4, 3)
INSERT INTO post_ratings (id_post, rating) VALUES (5, 4)
INSERT INTO post_ratings (id_post, rating) VALUES (5, 5)
INSERT INTO post_ratings (id_post, rating) VALUES (8, 5)
GO

-- comments
INSERT INTO comments (id_post, name, email, text, ip, inserted) VALUES (2, N'Martin', N'martin@example.com', N'Vďaka, ušetril som skoro 10 GB.', '192.0.2.10', '2025-03-23 08:12:00')
INSERT INTO comments (id_post, name, email, text, ip, inserted) VALUES (2, N'Zuzana', N'zuzana@example.com', N'Dá sa to spustiť aj automaticky?', '192.0.2.24', '2025-03-24 19:40:00')
INSERT INTO comments (id_post, name, email, text, ip, inserted) VALUES (2, N'Peter', N'peter@example.com', N'Áno, cez Plánovač úloh.', '192.0.2.5', '2025-03-24 21:03:00')
INSERT INTO comments (id_post, name, email, text, ip, inserted) VALUES (5, N'Jana', N'jana@example.com', N'Viac o tom nájdete tu: [url=http://example.com]odkaz[/url]', '198.51.100.7', '2025-09-04 10:00:00')
INSERT INTO comments (id_post, name, email, text, ip, inserted) VALUES (5, N'Tomáš', N'tomas@example.com', N'Správca hesiel používam už roky, odporúčam.', '198.51.100.33', '2025-09-05 14:25:00')
GO

-- text pages (weight > 0: in the menu, by weight)
INSERT INTO pages (alias, title, text, weight) VALUES (N'o-blogu', N'O blogu', N'<p>Blog o operačnom systéme Windows: novinky, návody a postrehy.</p>', 1)
INSERT INTO pages (alias, title, text, weight) VALUES (N'autori', N'Autori', N'<p>Píšu pre vás Admin a Peter.</p>', 2)
INSERT INTO pages (alias, title, text, weight) VALUES (N'pravidla-diskusie', N'Pravidlá diskusie', N'<p>Píšte slušne a k téme. Reklamu mažeme.</p>', 3)
INSERT INTO pages (alias, title, text, weight) VALUES (N'stare-oznamy', N'Staré oznamy', N'<p>Stránka mimo menu.</p>', 0)
GO

-- link categories and links
INSERT INTO link_categories (title) VALUES (N'Microsoft')
INSERT INTO link_categories (title) VALUES (N'Komunita')
INSERT INTO links (id_link_category, title, link) VALUES (1, N'Windows', N'https://www.microsoft.com/sk-sk/windows')
INSERT INTO links (id_link_category, title, link) VALUES (1, N'Dokumentácia', N'https://learn.microsoft.com')
INSERT INTO links (id_link_category, title, link) VALUES (2, N'Príklad', N'http://example.com')
INSERT INTO links (id_link_category, title, link) VALUES (2, N'Iný príklad', N'http://example.org')
GO

-- forum: topics and their posts
INSERT INTO topic (title) VALUES (N'Problémy s inštaláciou')
INSERT INTO topic (title) VALUES (N'Hardvér a ovládače')
INSERT INTO forum_post (id_topic, name, email, text, inserted) VALUES (1, N'Michal', N'michal@example.com', N'Inštalácia sa zasekne na 30 %. Čo s tým?', '2026-02-10 18:20:00')
INSERT INTO forum_post (id_topic, name, email, text, inserted) VALUES (1, N'Peter', N'peter@example.com', N'Skúste odpojiť všetky USB zariadenia a spustiť ju znova.', '2026-02-10 20:05:00')
INSERT INTO forum_post (id_topic, name, email, text, inserted) VALUES (1, N'Michal', N'michal@example.com', N'Pomohlo, ďakujem.', '2026-02-11 07:45:00')
INSERT INTO forum_post (id_topic, name, email, text, inserted) VALUES (2, N'Eva', N'eva@example.com', N'Ktorú tlačiareň odporúčate pre domácnosť?', '2026-05-18 16:30:00')
INSERT INTO forum_post (id_topic, name, email, text, inserted) VALUES (2, N'Admin', N'admin@example.com', N'Hlavne takú, ktorá má ovládače priamo vo Windows.', '2026-05-19 09:10:00')
GO

-- settings (one row)
INSERT INTO settings (title, motto, email) VALUES (N'SampleJournal.example', N'Oficiálny blog o operačnom systéme Windows', N'blog@example.com')
GO
-- Admin user
-- Sign-in Admin / admin123. Password = base64(SHA1(salt bytes + UTF-16LE "admin123")), as Mono's
-- SqlMembershipProvider hashes with hashAlgorithmType="SHA1" and passwordFormat="Hashed" (PasswordFormat 1).
EXEC aspnet_Membership_CreateUser @ApplicationName = N'/', @UserName = N'Admin', @Password = N'gEuxykCXUT1CinRBw/JvwtNH538=', @PasswordSalt = N'hFakQsVZs32eZfFq938PkA==', @Email = N'admin@example.com', @PasswordQuestion = NULL, @PasswordAnswer = NULL, @IsApproved = 1, @CurrentTimeUtc = '2024-01-01 00:00:00', @CreateDate = '2024-01-01 00:00:00', @UniqueEmail = 0, @PasswordFormat = 1
