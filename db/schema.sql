-- Таблицы, которые отображают классы src/Model/SqlTables (имена колонок как в SqlNames)

CREATE TABLE IF NOT EXISTS accreditation_driver (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    name VARCHAR(255),
    surname VARCHAR(255),
    middle_name VARCHAR(255),
    confirm TINYINT(1) NOT NULL DEFAULT 0,
    identification_document INT NOT NULL DEFAULT 1,
    document_number VARCHAR(255),
    phone1 VARCHAR(255),
    phone2 VARCHAR(255),
    created_at DATETIME,
    updated_at DATETIME,
    status TINYINT(1) NOT NULL DEFAULT 0,
    wait TINYINT(1) NOT NULL DEFAULT 0,
    accreditation_id INT NOT NULL DEFAULT 0
) DEFAULT CHARSET = utf8;

CREATE TABLE IF NOT EXISTS accreditation_truck (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    plate VARCHAR(255),
    confirm TINYINT(1) NOT NULL DEFAULT 0,
    brand VARCHAR(255),
    tonnage INT NOT NULL DEFAULT 0,
    city INT NOT NULL DEFAULT 0,
    track INT NOT NULL DEFAULT 0,
    laden INT NOT NULL DEFAULT 0,
    empty INT NOT NULL DEFAULT 0,
    trailer_type INT NOT NULL DEFAULT 1,
    vehicle_certificate VARCHAR(255),
    device_id INT NOT NULL DEFAULT 0,
    glonass TINYINT(1) NOT NULL DEFAULT 0,
    identification_document INT NOT NULL DEFAULT 1,
    document_number VARCHAR(255),
    created_at DATETIME,
    updated_at DATETIME,
    status TINYINT(1) NOT NULL DEFAULT 0,
    wait TINYINT(1) NOT NULL DEFAULT 0,
    accreditation_id INT NOT NULL DEFAULT 0
) DEFAULT CHARSET = utf8;

CREATE TABLE IF NOT EXISTS accreditation_trailer (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    plate VARCHAR(255),
    confirm TINYINT(1) NOT NULL DEFAULT 0,
    tonnage INT NOT NULL DEFAULT 0,
    vehicle_certificate VARCHAR(255),
    identification_document INT NOT NULL DEFAULT 1,
    document_number VARCHAR(255),
    created_at DATETIME,
    updated_at DATETIME,
    status TINYINT(1) NOT NULL DEFAULT 0,
    wait TINYINT(1) NOT NULL DEFAULT 0
) DEFAULT CHARSET = utf8;

CREATE TABLE IF NOT EXISTS accreditation_drivers (
    id BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    creation_date DATETIME,
    last_edit_date DATETIME,
    name VARCHAR(255),
    surname VARCHAR(255),
    middle_name VARCHAR(255),
    license_numer VARCHAR(255),
    photo_file VARCHAR(255),
    birth_date DATETIME,
    phone1 VARCHAR(255),
    phone2 VARCHAR(255),
    license_scan_file VARCHAR(255),
    user_id INT NOT NULL DEFAULT 0,
    deleted INT NOT NULL DEFAULT 0,
    id_user_del INT NOT NULL DEFAULT 0,
    card_tid VARCHAR(255),
    verification BIGINT NOT NULL DEFAULT 0,
    inn VARCHAR(255),
    barcode VARCHAR(255)
) DEFAULT CHARSET = utf8;

CREATE TABLE IF NOT EXISTS accreditation_trucks (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    driver_id BIGINT NOT NULL DEFAULT 0,
    owner_inn VARCHAR(255),
    tag_tid VARCHAR(255),
    nfc TINYINT(1) NOT NULL DEFAULT 0,
    creation_date DATETIME,
    sts_face VARCHAR(255),
    sts_back VARCHAR(255),
    `delete` TINYINT(1) NOT NULL DEFAULT 0,
    plate VARCHAR(255)
) DEFAULT CHARSET = utf8;

CREATE TABLE IF NOT EXISTS user (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    username VARCHAR(255),
    role INT NOT NULL DEFAULT 0,
    company_id INT NOT NULL DEFAULT 0,
    auth_key VARCHAR(255),
    password_hash VARCHAR(255),
    password_reset_token VARCHAR(255),
    created_at INT NOT NULL DEFAULT 0,
    updated_at INT NOT NULL DEFAULT 0,
    full_name VARCHAR(255),
    email VARCHAR(255)
) DEFAULT CHARSET = utf8;

CREATE TABLE IF NOT EXISTS user_driver (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    driver_id INT NOT NULL,
    user_id INT NOT NULL
) DEFAULT CHARSET = utf8;

CREATE TABLE IF NOT EXISTS user_truck (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    truck_id INT NOT NULL,
    user_id INT NOT NULL
) DEFAULT CHARSET = utf8;

CREATE TABLE IF NOT EXISTS user_trailer (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    trailer_id INT NOT NULL,
    user_id INT NOT NULL
) DEFAULT CHARSET = utf8;
